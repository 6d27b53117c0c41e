using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Items a panel drags by hand with the mouse or the gamepad's cursor: the item's state before it is dragged (its
/// rest, put back on demand) and after (where the drag left it), the screen area it is dragged within and the one
/// the pointer hovers it in, which device may move it, and its size while held and once let go. The panel hears
/// the device in use change.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The item drags the rect, kept within the bounds; the pointer hovers it within the hover area (both on screen).</summary>
    protected void setupDraggableItem(DraggableItem item, RectTransform rect, Rect bounds, Rect hoverArea)
    {
        item.Setup(rect, null);
        item.SetAreas(bounds, hoverArea);
    }

    /// <summary>The device in use changed: a panel with gamepad hooks hears the gamepad come (or go).</summary>
    protected void OnInputDeviceChanged(global::InputDevice device)
    {
        if (this is not GamepadCursor.IGamepadCursor hooks)
            return;

        if (device == global::InputDevice.Gamepad)
            hooks.OnGamepadConnected();
        else
            hooks.OnGamepadDisconnected(false);
    }

    public partial class DraggableItem
    {
        private RectSnapshot beforeState;
        private RectSnapshot afterState;
        private Rect? dragBounds;
        private Rect? hoverArea;

        /// <summary>The item at rest, before it is dragged (taken when it is set up).</summary>
        public RectSnapshot before => beforeState ??= RectSnapshot.Of(heldItem);

        /// <summary>The item as the last drag left it (its rest until it is dragged).</summary>
        public RectSnapshot after => afterState ??= RectSnapshot.Of(heldItem);

        /// <summary>The size the item takes once let go (none: it keeps its size).</summary>
        public Vector2 afterNoDragSize;

        /// <summary>How the item's size changes while it is held, a share of its rest size on each axis (-0.02: 2% smaller).</summary>
        public Vector2 afterSizeAdjust;

        /// <summary>Whether the mouse may pick the item up.</summary>
        public bool allowMouseMovement = true;

        /// <summary>Whether the gamepad's cursor may pick the item up.</summary>
        public bool allowGamepadMovement = true;

        /// <summary>Set while the mouse holds the item.</summary>
        public bool draggingWithMouse { get; private set; }

        /// <summary>Set while the gamepad's cursor holds the item.</summary>
        public bool gamepadDragging { get; private set; }

        /// <summary>How far the drag has moved the item from its rest.</summary>
        public Vector2 dragOffset => after.anchoredPosition - before.anchoredPosition;

        /// <summary>Whether the pointer (the gamepad's cursor while the gamepad is in use, else the mouse) is over the item: within its hover area when it has one.</summary>
        public bool hover
        {
            get
            {
                Vector2 pointer = UsingGamepad && GamepadCursor.Instance != null ? (Vector2)GamepadCursor.Instance.CurrentPosition() : (Vector2)Input.mousePosition;
                if (hoverArea.HasValue)
                    return hoverArea.Value.Contains(pointer);
                return heldItem != null && RectTransformUtility.RectangleContainsScreenPoint(heldItem, pointer, null);
            }
        }

        /// <summary>Puts the rect back as the item was at rest.</summary>
        public void ApplyBeforeTransform(RectTransform rect)
        {
            before.ApplyTo(rect);
            afterState = RectSnapshot.Of(rect);
        }

        // The device in use is the gamepad.
        private static bool UsingGamepad => InputDeviceManager.DeviceType == global::InputDevice.Gamepad;

        // The drag bounds and hover area; the item's rest is taken now.
        internal void SetAreas(Rect bounds, Rect hover)
        {
            dragBounds = bounds;
            hoverArea = hover;
            beforeState = RectSnapshot.Of(heldItem);
            afterState = RectSnapshot.Of(heldItem);
        }

        // Whether the device in use may pick the item up.
        internal bool HandGrabAllowed() => UsingGamepad ? allowGamepadMovement : allowMouseMovement;

        // The item was picked up by the device in use; it takes its held size.
        internal void OnHandGrab()
        {
            gamepadDragging = UsingGamepad;
            draggingWithMouse = !gamepadDragging;
            if (heldItem != null && afterSizeAdjust != Vector2.zero)
                Resize(before.size + Vector2.Scale(before.size, afterSizeAdjust));
            afterState = RectSnapshot.Of(heldItem);
        }

        // The drag moved the item: it is kept within its bounds.
        internal void OnHandMove()
        {
            if (heldItem == null)
                return;
            if (dragBounds.HasValue)
            {
                Rect bounds = dragBounds.Value;
                Vector3 position = heldItem.position;
                heldItem.position = new Vector3(Mathf.Clamp(position.x, bounds.xMin, bounds.xMax), Mathf.Clamp(position.y, bounds.yMin, bounds.yMax), position.z);
            }
            afterState = RectSnapshot.Of(heldItem);
        }

        // The item was let go: it takes its let-go size.
        internal void OnHandRelease()
        {
            if (!draggingWithMouse && !gamepadDragging)
                return;
            draggingWithMouse = gamepadDragging = false;
            if (heldItem != null && afterNoDragSize != Vector2.zero)
                Resize(afterNoDragSize);
            afterState = RectSnapshot.Of(heldItem);
        }

        private void Resize(Vector2 size)
        {
            heldItem.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
            heldItem.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
        }

        /// <summary>A rect's state: its parent, place, size, scale and turn; put back with ApplyTo.</summary>
        public class RectSnapshot
        {
            public Transform parent;
            public Vector2 anchoredPosition;
            public Vector2 size;
            public Vector3 localScale = Vector3.one;
            public Quaternion localRotation = Quaternion.identity;

            public float width => size.x;

            public float height => size.y;

            /// <summary>The rect's state now (an empty state for no rect).</summary>
            public static RectSnapshot Of(RectTransform rect)
            {
                RectSnapshot snapshot = new RectSnapshot();
                if (rect == null)
                    return snapshot;
                snapshot.parent = rect.parent;
                snapshot.anchoredPosition = rect.anchoredPosition;
                snapshot.size = rect.rect.size;
                snapshot.localScale = rect.localScale;
                snapshot.localRotation = rect.localRotation;
                return snapshot;
            }

            /// <summary>Puts the rect back in this state.</summary>
            public void ApplyTo(RectTransform rect)
            {
                if (parent != null && rect.parent != parent)
                    rect.SetParent(parent, false);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
                rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
                rect.anchoredPosition = anchoredPosition;
                rect.localScale = localScale;
                rect.localRotation = localRotation;
            }
        }
    }
}
