using APIs.DragAndDrop.Objects;
using UnityEngine;

namespace APIs.DragAndDrop
{
    /// <summary>
    /// A dragged object that keeps where it was last dropped: the slot's settings, and the player
    /// when the slot stands for one.
    /// </summary>
    public class DraggableObject : MonoBehaviour
    {
        public DropSettings lastDropSettings;
        public DropPlayer lastDroppedPlayer;
    }
}
