/*
 * Inspector-serializable settings: DragAndDropSettings holds placement options, and DragSettings
 * and DropSettings each embed one next to their tag lists. Draggable reads a target's DropSettings
 * tags and dropOnExactPosition when a drag ends.
 */
using UnityEngine;

namespace APIs.DragAndDrop.Objects
{
    [System.Serializable]
    public class DragAndDropSettings
    {
        public int priority;

        public bool dropOnExactPosition;

        public bool lockOnDropped;
    }

    [System.Serializable]
    public class DragSettings
    {
        public bool dropOnAnything;
        public string[] droppableTags;
        public DragAndDropSettings dragAndDropSettings;
    }

    [System.Serializable]
    public class DropSettings
    {
        public string[] tags;
        public bool allowMultiHolding = false;
        public DragAndDropSettings dragAndDropSettings;
    }
}
