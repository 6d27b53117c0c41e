using UnityEngine;
using UnityEngine.EventSystems;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Items a panel moves itself after the pointer (each frame, towards the pointer plus the item's offset), and the
/// panel's power: while it is off the panel takes no input.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The panel is powered off and ignores input.</summary>
    protected bool powerOff;

    /// <summary>Powers the panel on or off.</summary>
    public void SetPowered(bool powered) => powerOff = !powered;

    public partial class DraggableItem
    {
        /// <summary>Where the item sits from the pointer while it follows it (taken when the drag starts).</summary>
        public Vector2 offset;

        /// <summary>Whether the item may be moved now.</summary>
        public bool moveable = true;

        /// <summary>How fast (0 to 1 a frame) the item closes on the pointer.</summary>
        public float followSpeed = 0.25f;

        private bool returnOnEnd;

        /// <summary>Starts dragging the item within the parent rect; it goes back to where it was when the drag ends.</summary>
        public static DraggableItem New(RectTransform parent, RectTransform item) => New(item, parent, false, 0.25f, true);

        /// <summary>
        /// Starts dragging the item (within the area, when given), brought to the front if asked, closing on the pointer
        /// at the speed given; when returnToStart is set it goes back to where it was when the drag ends.
        /// </summary>
        public static DraggableItem New(RectTransform item, RectTransform dragArea, bool bringToFront, float followSpeed, bool returnToStart)
        {
            DraggableItem dragged = item.GetComponent<DraggableItem>();
            if (dragged == null) dragged = item.gameObject.AddComponent<DraggableItem>();
            dragged.rect = item;
            dragged.heldItem = item;
            dragged.dragArea = dragArea;
            dragged.startPosition = item.anchoredPosition;
            dragged.offset = (Vector2)item.position - (Vector2)Input.mousePosition;
            dragged.followSpeed = followSpeed;
            dragged.returnOnEnd = returnToStart;
            dragged.moveable = true;
            dragged.IsDragging = true;
            if (bringToFront) item.SetAsLastSibling();
            return dragged;
        }

        /// <summary>The drag ends; the item goes back to where it was if it was made to.</summary>
        public void EndDrag()
        {
            IsDragging = false;
            if (returnOnEnd) ResetPosition();
        }

        /// <summary>The pointer's drag ends where the item is (the panel may go on moving it).</summary>
        public void OnEndDrag(PointerEventData eventData) => IsDragging = false;

        /// <summary>The item goes back to where it was when the drag started.</summary>
        public void ResetPosition() => ResetToStartPosition();
    }
}
