// Stand-in for Coffee's UIEffects (Coffee.UIEffects): plain components holding what is set; nothing is drawn.
using UnityEngine;

namespace Coffee.UIEffects
{
    public class UIEffect : MonoBehaviour
    {
        public float blurFactor = 1f;
    }

    public class UIShadow : MonoBehaviour { }

    public class UIGradient : MonoBehaviour { }
}
