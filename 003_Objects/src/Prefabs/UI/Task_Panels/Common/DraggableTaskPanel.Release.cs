using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class DraggableTaskPanel
{
    /// <summary>Every item the panel drags stops being dragged, and nothing stays grabbed.</summary>
    public void ReleaseDraggedItems()
    {
        foreach (DraggableItem item in draggableItems)
            if (item != null)
                item.IsDragging = false;
        isGrabbing = false;
        grabbedItem = null;
    }

    public partial class DraggableItem
    {
        /// <summary>Set once the item has been dragged.</summary>
        public bool wasDragging;

        /// <summary>The rect the item drags.</summary>
        public RectTransform rectTransform => heldItem;

        /// <summary>Just before a drag: the item is dragged from now on.</summary>
        public void OnPreDragEvent()
        {
            IsDragging = true;
            wasDragging = true;
        }

        /// <summary>The gamepad's selection leaves the item.</summary>
        public void ClearFocus()
        {
            if (UnityEngine.EventSystems.EventSystem.current != null && heldItem != null
                && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == heldItem.gameObject)
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }

        /// <summary>The item shows it is picked: it comes over its siblings.</summary>
        public void SelectItemAnimation()
        {
            if (heldItem != null)
                heldItem.SetAsLastSibling();
        }
    }
}
