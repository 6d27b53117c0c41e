using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class DraggableTaskPanel
{
    public partial class DraggableItem
    {
        /// <summary>The painting's drop zone the item is over now (null when it is over none).</summary>
        public MonoBehaviour targetedDragDropZone
        {
            get
            {
                RectTransform rect = heldItem != null ? heldItem : ((Component)this).transform as RectTransform;
                if (rect == null)
                    return null;
                Vector2 point = RectTransformUtility.WorldToScreenPoint(null, rect.position);
                foreach (DragDropZoneExtension_PaintingVisual zone in Object.FindObjectsOfType<DragDropZoneExtension_PaintingVisual>())
                    if (zone.transform is RectTransform zoneRect && RectTransformUtility.RectangleContainsScreenPoint(zoneRect, point, null))
                        return zone;
                return null;
            }
        }

        /// <summary>Whether the item, let go, is on its way back to where it started.</summary>
        public bool isSnapping => !IsDragging && startPosition.HasValue && heldItem != null && heldItem.anchoredPosition != startPosition.Value;
    }
}
