using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>A target seed packets are dropped on; it takes packets only while enabled.</summary>
    public class SeedTargetIO : MonoBehaviour
    {
        /// <summary>Whether a packet may be dropped on the target now.</summary>
        public bool Accepts => isActiveAndEnabled;
    }
}
