using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The boxes of one room of the map (shown while that room is corrupted).
    /// </summary>
    public class RoomBoxGroup : MonoBehaviour
    {
        public string RoomName;
    }
}
