using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// What a tool panel (the cuckoo egg's hammer) needs of its panel and items: the panel selected,
/// closing the panel when done, an item dragged towards a target, and its press and release.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The panel the gamepad and the tools act on.</summary>
    public static DraggableTaskPanel SelectedPanel;

    /// <summary>The panel is done: it closes, at once when asked to.</summary>
    protected void CompletePanel(bool closeInstant)
    {
        if (SelectedPanel == this)
            SelectedPanel = null;
        if (closeInstant)
            gameObject.SetActive(false);
        else
            Close();
    }

    /// <summary>How an item moves into and out of its target: turned and dragged towards it.</summary>
    public class EnterExit
    {
        private readonly DraggableItem item;

        public EnterExit(DraggableItem item) => this.item = item;

        /// <summary>Where the item was last dragged to.</summary>
        public Vector3 CachePosition { get; private set; }

        /// <summary>Turns the item to the angle (degrees).</summary>
        public void RotateTo(float angle)
        {
            if (item.heldItemTransform != null)
                item.heldItemTransform.rotation = Quaternion.Euler(0, 0, angle);
        }

        /// <summary>Drags the item to the pointer, kept within the target area.</summary>
        public void DragObject(RectTransform area)
        {
            Transform held = item.heldItemTransform != null ? item.heldItemTransform : ((Component)item).transform;
            if (held == null)
                return;
            Vector3 pointer = Input.mousePosition;
            if (area != null)
            {
                Rect rect = area.rect;
                Vector3 local = area.InverseTransformPoint(pointer);
                local.x = Mathf.Clamp(local.x, rect.xMin, rect.xMax);
                local.y = Mathf.Clamp(local.y, rect.yMin, rect.yMax);
                pointer = area.TransformPoint(local);
            }
            held.position = pointer;
            CachePosition = pointer;
        }
    }

    public partial class DraggableItem
    {
        private EnterExit enterExitMotion;

        public UnityEvent<PointerEventData> PointerDown = new UnityEvent<PointerEventData>();
        public UnityEvent<PointerEventData> PointerUp = new UnityEvent<PointerEventData>();

        public EnterExit enterExit => enterExitMotion ??= new EnterExit(this);

        /// <summary>Lets go of the item; whether one was held.</summary>
        public bool ReleaseObject()
        {
            bool held = IsDragging;
            Release();
            return held;
        }
    }
}
