using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The root object of the Eagleton map: its rooms' corruption boxes and its corruption modes.
    /// </summary>
    public class RootEagleton : MonoBehaviour
    {
        public RoomBoxGroup[] corruptionBoxGroup = new RoomBoxGroup[0];

        /// <summary>The objects switched on while the map is in corruption mode.</summary>
        [SerializeField] private GameObject[] corruptionModeObjects = new GameObject[0];

        public bool InCorruptionMode { get; private set; }

        /// <summary>Switches the map's corruption mode objects on.</summary>
        public void OnSetCorruptionModes()
        {
            InCorruptionMode = true;
            foreach (var modeObject in corruptionModeObjects)
                if (modeObject != null)
                    modeObject.SetActive(true);
        }
    }
}
