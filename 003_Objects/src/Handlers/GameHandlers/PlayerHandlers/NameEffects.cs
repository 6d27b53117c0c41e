using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The styles of a name tag: one object a display type, of which only the current one is shown.
    /// </summary>
    public class NameEffects : MonoBehaviour
    {
        public enum NameDisplayType
        {
            None,
            Alien,
            AlienMuted,
            Unspeakable,
            UnspeakableMuted
        }

        /// <summary>
        /// Indexed by NameDisplayType.
        /// </summary>
        [SerializeField] private GameObject[] displays = new GameObject[0];

        public NameDisplayType DisplayType { get; private set; }

        public void SetDisplayType(NameDisplayType displayType)
        {
            DisplayType = displayType;
            for (int i = 0; i < displays.Length; i++)
                if (displays[i] != null)
                    displays[i].SetActive(i == (int)displayType);
        }
    }
}
