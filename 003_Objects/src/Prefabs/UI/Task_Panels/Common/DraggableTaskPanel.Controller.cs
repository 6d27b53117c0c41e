using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The drag-one-item panels as the gamepad drives them: the controller grabbing and dropping the
/// item, whether its cursor is over an item, the area it drags within, the drop targets, and the
/// completion of the panel.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>Whether the gamepad's button holds the item (kept across updates).</summary>
    protected bool clickDown;

    /// <summary>Whether the dragged item is over one of the drop targets.</summary>
    protected bool isOverTask;

    /// <summary>The rects the dragged item may be dropped on.</summary>
    protected List<RectTransform> DraggableTasks = new List<RectTransform>();

    /// <summary>Whether finishing this panel counts for the running event as well.</summary>
    [SerializeField] protected bool completionEvent;

    private Image[] panelImages;

    /// <summary>The images of the panel, in hierarchy order.</summary>
    protected Image[] renderers => panelImages ??= GetComponentsInChildren<Image>(true);

    /// <summary>The gamepad takes (true) or lets go of (false) the item: the cursor shows it holds one.</summary>
    protected void ControllerGrabbingItem(bool grabbing)
    {
        isGrabbing = grabbing;
        GamepadCursor cursor = GamepadCursor.Instance;
        if (cursor != null) cursor.SetHoldingItem(grabbing);
    }

    /// <summary>Whether the gamepad's cursor is over one of the panel's items.</summary>
    protected bool ControllerObjOverList()
    {
        GamepadCursor cursor = GamepadCursor.Instance;
        if (cursor == null) return false;
        Vector2 point = cursor.CursorPosition;
        return draggableItems.Any(item => item != null && ItemRect(item) != null
            && RectTransformUtility.RectangleContainsScreenPoint(ItemRect(item), point, null));
    }

    /// <summary>The rect the item is dragged within: the panel's frame, or the panel itself.</summary>
    protected RectTransform GetActiveElementRectTransform() => mainFrame != null ? mainFrame : transform as RectTransform;

    /// <summary>The rect that holds the panel's contents (its frame, or the panel itself).</summary>
    protected RectTransform panelContainer => GetActiveElementRectTransform();

    /// <summary>The gamepad picks up the item at the index, from where it lies.</summary>
    protected void PickUpItem(int index)
    {
        if (index < 0 || index >= draggableItems.Length || draggableItems[index] == null) return;
        DraggableItem item = draggableItems[index];
        RectTransform rect = ItemRect(item);
        item.DragItem(rect != null ? rect.position : Input.mousePosition);
        ControllerGrabbingItem(true);
    }

    /// <summary>The panel's task is done: it counts and the panel closes.</summary>
    protected void CompletedTask()
    {
        ControllerGrabbingItem(false);
        clickDown = false;
        CompleteAndClose();
    }

    /// <summary>The panel fades in (true) or out (false).</summary>
    protected void Fade(bool fadeIn)
    {
        GameCanvas.DOKill();
        GameCanvas.DOFade(fadeIn ? 1f : 0f, DEFAULT_CLOSE_DELAY);
    }

    private static RectTransform ItemRect(DraggableItem item) => item.item != null ? item.item : item.RectTransform;

    public partial class DraggableItem
    {
        private Listing listing;

        /// <summary>The item as the panel lists it: its place and its button.</summary>
        public Listing ItemListing => listing ??= new Listing(this);

        /// <summary>Whether the item is held.</summary>
        public bool IsBeingDragged => IsDragging;

        /// <summary>Whether the item is held (set by the panel that drags it by hand).</summary>
        public bool dragging
        {
            get => IsDragging;
            set => IsDragging = value;
        }

        /// <summary>The object the item drops (the held thing it stands for).</summary>
        public GameObject drop;

        /// <summary>Whether the mouse is over the item.</summary>
        public bool IsOverlappingMouse()
        {
            RectTransform rect = item != null ? item : RectTransform;
            return rect != null && RectTransformUtility.RectangleContainsScreenPoint(rect, Input.mousePosition, null);
        }

        /// <summary>Starts holding the item from the screen position given; it comes to the front when asked.</summary>
        public void DragItem(Vector3 from, bool bringToFront = false)
        {
            RectTransform rect = item != null ? item : RectTransform;
            if (rect == null) return;
            heldItem = rect;
            startPosition ??= rect.anchoredPosition;
            grabOffset = rect.position - from;
            if (bringToFront) rect.SetAsLastSibling();
            IsDragging = true;
        }

        /// <summary>Starts holding the item from the mouse.</summary>
        public void Drag() => DragItem(Input.mousePosition);

        /// <summary>Lets go of the item, back to where it was picked up when asked.</summary>
        public void DropItem(bool returnToStart) => StopDragging(returnToStart);

        /// <summary>Lets go of the item where it is.</summary>
        public void StopDragging() => StopDragging(false);

        /// <summary>The item as a panel lists it: its anchored place, its button and its sound.</summary>
        public class Listing
        {
            private readonly DraggableItem owner;
            private bool soundPlayed;

            /// <summary>The sound played once when the item starts moving.</summary>
            public AudioClip activationSound;

            public Listing(DraggableItem owner) => this.owner = owner;

            private RectTransform Rect => owner.item != null ? owner.item : owner.RectTransform;

            /// <summary>The item's anchored position.</summary>
            public Vector2 AnchoredPosition
            {
                get => Rect != null ? Rect.anchoredPosition : Vector2.zero;
                set { if (Rect != null) Rect.anchoredPosition = value; }
            }

            /// <summary>Whether the mouse button is held on the item.</summary>
            public bool GetButtonClick()
            {
                bool held = Input.GetMouseButton(0) && owner.IsOverlappingMouse();
                if (!Input.GetMouseButton(0)) soundPlayed = false;
                return held;
            }

            /// <summary>Plays the activation sound once per hold.</summary>
            public void ActivationSount()
            {
                if (soundPlayed || activationSound == null) return;
                soundPlayed = true;
                AudioManager.PlaySFX(activationSound, 1f, 1f);
            }
        }
    }
}
