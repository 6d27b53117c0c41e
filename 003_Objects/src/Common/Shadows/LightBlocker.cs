using UnityEngine;

namespace Common.Shadows
{
    /// <summary>Marks an object that blocks the lights (and casts their shadows) while enabled.</summary>
    public class LightBlocker : MonoBehaviour
    {
    }
}
