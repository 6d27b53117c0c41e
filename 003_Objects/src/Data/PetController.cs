using UnityEngine;

namespace Data
{
    /// <summary>
    /// The player's pet: the one shown now, and the items it wears (C: its bauble, D: its back item).
    /// </summary>
    public class PetController : MonoBehaviour
    {
        /// <summary>The pet on screen now.</summary>
        public static PetController petOnAppearance;

        public GameObject itemC;
        public GameObject itemD;

        private void OnEnable() => petOnAppearance = this;

        private void OnDisable()
        {
            if (petOnAppearance == this)
                petOnAppearance = null;
        }
    }
}
