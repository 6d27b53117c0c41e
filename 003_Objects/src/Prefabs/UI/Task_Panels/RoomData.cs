using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>A room of the level: its type (a matching room, a puzzle room...).</summary>
    public class RoomData : MonoBehaviour
    {
        public enum Type
        {
            Matching,
            Puzzle,
            Hub
        }

        [SerializeField] private Type roomType;

        public Type RoomType => roomType;
    }
}
