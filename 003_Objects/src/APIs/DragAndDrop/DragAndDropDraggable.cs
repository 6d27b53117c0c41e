using UnityEngine;

namespace APIs.DragAndDrop
{
    /// <summary>
    /// A card the player drags over the table; it can be told to drop itself, and shows a
    /// highlight while it is a valid target.
    /// </summary>
    public class DragAndDropDraggable : MonoBehaviour
    {
        /// <summary>When set, the card lets go at the next frame.</summary>
        public bool ShouldAutomaticallyDrop;

        public bool IsDragging { get; private set; }
        public bool IsHighlighted { get; private set; }

        public void BeginDrag()
        {
            IsDragging = true;
            ShouldAutomaticallyDrop = false;
        }

        public void Drop() => IsDragging = false;

        public void OnAddHighlight() => IsHighlighted = true;

        public void OnRemoveHighlight() => IsHighlighted = false;

        private void Update()
        {
            if (IsDragging && ShouldAutomaticallyDrop)
            {
                ShouldAutomaticallyDrop = false;
                Drop();
            }
        }
    }
}
