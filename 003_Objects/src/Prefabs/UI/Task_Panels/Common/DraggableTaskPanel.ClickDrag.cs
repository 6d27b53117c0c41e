using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Images the panel drags where they are clicked: the press picks the image up at the pointer, dragging moves it
/// (kept within the panel's click boundaries) and the release lets it go.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    [SerializeField, Tooltip("The area the clicked images are dragged within")]
    protected RectTransform clickSpotBoundries;

    /// <summary>The item drags the rect, kept within the bounds (when given).</summary>
    protected void setupDraggableItem(DraggableItem item, RectTransform rect, RectTransform bounds) => item.Setup(rect, bounds);

    /// <summary>
    /// Pressing on the rect picks the item up where it is clicked (brought to the front when asked), if the device in
    /// use may move it; dragging moves it; releasing lets it go.
    /// </summary>
    protected void addDragToClickPosition(RectTransform rect, DraggableItem item, bool bringToFront = false)
    {
        EventTrigger trigger = rect.GetComponent<EventTrigger>();
        if (trigger == null) trigger = rect.gameObject.AddComponent<EventTrigger>();
        AddTrigger(trigger, EventTriggerType.PointerDown, () =>
        {
            if (item.icon == null || !item.HandGrabAllowed()) return;
            item.StartDragging(item.icon, bringToFront);
            item.OnHandGrab();
        });
        AddTrigger(trigger, EventTriggerType.Drag, () => { item.DragItem(); item.OnHandMove(); });
        AddTrigger(trigger, EventTriggerType.PointerUp, () => { item.StopDragging(false); item.OnHandRelease(); });
    }

    private static void AddTrigger(EventTrigger trigger, EventTriggerType type, System.Action action)
    {
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(_ => action());
        trigger.triggers.Add(entry);
    }

    public partial class DraggableItem
    {
        /// <summary>An item that drags the image.</summary>
        public DraggableItem(Image image)
        {
            icon = image;
            heldItem = image != null ? image.rectTransform : null;
        }

        internal void Setup(RectTransform rect, RectTransform bounds)
        {
            heldItem = rect;
            dragArea = bounds;
        }
    }
}
