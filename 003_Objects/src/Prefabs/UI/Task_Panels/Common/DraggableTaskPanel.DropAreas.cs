using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Images a panel takes in as items and lets go of again, each with the drop areas it may be left on: the panel
/// that holds them (mainPanel), grabbing an item and ending its drag, the way a held item last moved, putting an
/// item back at its start, and a point of the panel's frame to bring an item into reach.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    [SerializeField, Tooltip("The areas of the panel its items may be left on")]
    private DropArea[] allowedDropAreas = new DropArea[0];

    /// <summary>The areas of the panel its items may be left on.</summary>
    protected DropArea[] AllowedDropAreas => allowedDropAreas;

    /// <summary>The panel that holds the dragged items: this one.</summary>
    protected DraggableTaskPanel mainPanel => this;

    /// <summary>How the held item moved at its last drag step (world units).</summary>
    protected Vector2 direction;

    /// <summary>
    /// Makes the image an item of the panel (shown, at rest where it is now, dragged through its canvas's camera),
    /// which may be left on the areas given: pressing on it grabs it, dragging moves it and releasing lets it go,
    /// while it is one of the panel's items.
    /// </summary>
    public DraggableItem AddDraggableItem(Image image, DropArea[] areas)
    {
        DraggableItem item = image.GetComponent<DraggableItem>();
        if (item == null)
            item = image.gameObject.AddComponent<DraggableItem>();

        item.TakeIn(image, areas);

        if (!draggableItems.Contains(item))
            draggableItems = draggableItems.Append(item).ToArray();

        if (!item.handDragged)
        {
            item.handDragged = true;
            EventTrigger trigger = image.GetComponent<EventTrigger>();
            if (trigger == null)
                trigger = image.gameObject.AddComponent<EventTrigger>();
            AddTrigger(trigger, EventTriggerType.PointerDown, () => { if (draggableItems.Contains(item)) BeginDrag(item); });
            AddTrigger(trigger, EventTriggerType.Drag, () => { if (draggableItems.Contains(item)) MoveHeldItem(item); });
            AddTrigger(trigger, EventTriggerType.PointerUp, () => EndDrag(item, true));
        }

        return item;
    }

    /// <summary>The item is no longer one of the panel's: it is let go and can't be grabbed.</summary>
    public void RemoveDraggableItem(DraggableItem item)
    {
        if (item == null)
            return;
        item.StopDragging(false);
        draggableItems = draggableItems.Where(other => other != item).ToArray();
    }

    /// <summary>The player grabs the item where the pointer is.</summary>
    public void BeginDrag(DraggableItem item)
    {
        if (item == null || item.icon == null)
            return;
        item.StartDragging(item.icon);
        direction = Vector2.zero;
    }

    /// <summary>
    /// Ends the item's drag: with letGo the player lets go of it; an item still held otherwise stays held (so the
    /// panel may call this each frame). An item let go is in place when it lies on one of its drop areas.
    /// </summary>
    public void EndDrag(DraggableItem item, bool letGo = false)
    {
        if (item == null || item.IsGrabbed && !letGo)
            return;
        bool wasHeld = item.IsGrabbed;
        item.StopDragging(false);
        if (wasHeld)
            item.InPlace = item.OnDropArea();
    }

    /// <summary>The item goes back to where it was when it was taken in (or picked up).</summary>
    protected void ResetDraggableItemToStart(DraggableItem item) => item?.ResetToStartPosition();

    /// <summary>A point within the panel's frame where an item is in reach: the frame's centre (world).</summary>
    protected Vector3 GetAnImagePointInInteractableArea() => mainFrame.TransformPoint(mainFrame.rect.center);

    // The held item follows the pointer; the way it moved is kept.
    private void MoveHeldItem(DraggableItem item)
    {
        if (!item.IsGrabbed || item.RectTransform == null)
            return;
        Vector3 from = item.RectTransform.position;
        item.DragItem();
        direction = item.RectTransform.position - from;
    }

    public partial class DraggableItem
    {
        internal DropArea[] dropAreas = new DropArea[0];
        internal bool handDragged;

        // The item drags the image (shown, at rest where it is now) through its canvas's camera, and may be left on the areas.
        internal void TakeIn(Image image, DropArea[] areas)
        {
            Prepare(image.rectTransform, null, null);
            icon = image;
            dragCamera = image.canvas != null ? image.canvas.worldCamera : null;
            dropAreas = areas ?? new DropArea[0];
            image.enabled = true;
        }

        /// <summary>Whether the player holds the item.</summary>
        public bool IsGrabbed => IsDragging;

        // Whether the item's centre lies on one of its drop areas.
        internal bool OnDropArea()
        {
            RectTransform own = RectTransform;
            return own != null && dropAreas.Any(area => area != null && area.IsPointInDraggableItem(own.position));
        }
    }
}
