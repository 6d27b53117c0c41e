using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel's gamepad cursor over its draggable items: the selection, the indicator and its kind,
/// the search for a neighbouring item, and the item being dragged.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    [SerializeField] private Image cursorIndicator;
    [SerializeField] private CursorType cursorType = CursorType.Arrow;
    [SerializeField] private Selectable selectionOverride;

    /// <summary>Set while an item of the panel is dragged.</summary>
    protected bool dragging;

    /// <summary>The camera the panel's pointer positions are read through.</summary>
    protected Camera Camera => UnityEngine.Camera.main;

    /// <summary>The panel's gamepad cursor.</summary>
    protected GamepadCursor GamepadCursor => gamepadCursor;

    protected int GetCurrentCursorID() => AbstractGamepadCursor.ActiveCursorID;

    protected CursorType GetCursorType() => cursorType;

    protected CursorType[] GetAllCursorTypes() => (CursorType[])Enum.GetValues(typeof(CursorType));

    /// <summary>The item the cursor starts on: the one set on the panel, else its first draggable item.</summary>
    protected Selectable GetSelectionOverride() => selectionOverride != null ? selectionOverride : GetComponentInChildren<DraggableItem>(true);

    /// <summary>The item the cursor is on, else the one it starts on.</summary>
    protected AbstractGamepadCursor GetCursor() => AbstractGamepadCursor.Current != null ? AbstractGamepadCursor.Current : GetSelectionOverride() as AbstractGamepadCursor;

    /// <summary>The indicator the panel hands to its selected item (made on first use).</summary>
    protected Image GetCursorIndicator()
    {
        if (cursorIndicator == null)
        {
            cursorIndicator = new GameObject("CursorIndicator", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            cursorIndicator.rectTransform.SetParent(transform, false);
            cursorIndicator.enabled = false;
        }
        return cursorIndicator;
    }

    /// <summary>Takes the indicator back onto the panel.</summary>
    protected void SetIndicator(Image indicator)
    {
        cursorIndicator = indicator;
        if (indicator != null)
        {
            indicator.rectTransform.SetParent(transform, false);
            indicator.enabled = false;
        }
    }

    /// <summary>Puts the indicator on the item the cursor starts on.</summary>
    protected void RecalculateCursorTransform()
    {
        if (GetSelectionOverride() is AbstractGamepadCursor start)
        {
            start.SetIndicator(GetCursorIndicator());
            start.RecalculateCursorTransform();
        }
    }

    /// <summary>The cursor starts: it goes onto the panel's starting item.</summary>
    protected void InnerOnEnable()
    {
        AbstractGamepadCursor.LastActiveCursorID = AbstractGamepadCursor.ActiveCursorID;
        if (GetSelectionOverride() is AbstractGamepadCursor start)
        {
            start.SetIndicator(GetCursorIndicator());
            start.InnerOnEnable();
        }
    }

    /// <summary>The cursor stops: nothing is dragged and the items let it go.</summary>
    protected void InnerOnDisable()
    {
        dragging = false;
        foreach (DraggableItem item in GetComponentsInChildren<DraggableItem>(true))
            item.InnerOnDisable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopDraggableItem();
    }

    /// <summary>The pointer let go: nothing is dragged any more.</summary>
    protected void ReleaseMouseButton()
    {
        dragging = false;
        StopDraggableItem();
    }

    /// <summary>Drops every item being dragged.</summary>
    protected void StopDraggableItem()
    {
        foreach (DraggableItem item in GetComponentsInChildren<DraggableItem>(true))
            if (item.isDragging) item.DropItem();
    }

    /// <summary>Each frame the panel runs its cursor: the selected item keeps its indicator, dragged items follow.</summary>
    protected void PanelUpdate()
    {
        foreach (DraggableItem item in GetComponentsInChildren<DraggableItem>(true))
            item.InnerUpdate();
    }

    /// <summary>The corners the search for the item to the right starts from.</summary>
    protected AbstractGamepadCursor.CornerPoint[] GetCornerPointArray() =>
        new[] { AbstractGamepadCursor.CornerPoint.TopRight, AbstractGamepadCursor.CornerPoint.BottomRight };

    /// <summary>
    /// The item of the panel under one of the rect's corners (other than the item the rect
    /// belongs to); the item the cursor is on when none is.
    /// </summary>
    protected Selectable FindSelectable(RectTransform from, AbstractGamepadCursor.CornerPoint[] corners)
    {
        Vector3[] points = new Vector3[4];
        from.GetWorldCorners(points);
        AbstractGamepadCursor owner = from.GetComponentInParent<AbstractGamepadCursor>();
        foreach (AbstractGamepadCursor.CornerPoint corner in corners)
        {
            Vector3 point = points[CornerIndex(corner)];
            AbstractGamepadCursor found = GetComponentsInChildren<AbstractGamepadCursor>()
                .FirstOrDefault(item => item != owner && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)item.transform, point, null));
            if (found != null) return found;
        }
        return AbstractGamepadCursor.Current != null ? AbstractGamepadCursor.Current : owner;
    }

    private float lastNavigationX;

    /// <summary>
    /// Each frame: a push of the gamepad's stick sideways moves the cursor to the item on that
    /// side (once a push), and the south button picks the selected item up or drops it.
    /// </summary>
    protected void GamepadNavigation()
    {
        UnityEngine.InputSystem.Gamepad pad = UnityEngine.InputSystem.Gamepad.current;
        if (pad == null) return;
        float x = pad.leftStick.ReadValue().x;
        AbstractGamepadCursor current = GetCursor();
        if (current != null && Mathf.Abs(x) > 0.5f && Mathf.Abs(lastNavigationX) <= 0.5f)
        {
            AbstractGamepadCursor.CornerPoint[] corners = x > 0f ? GetCornerPointArray()
                : new[] { AbstractGamepadCursor.CornerPoint.TopLeft, AbstractGamepadCursor.CornerPoint.BottomLeft };
            if (FindSelectable((RectTransform)current.transform, corners) is AbstractGamepadCursor next && next.GetIsValidSelection())
            {
                current.InnerOnDisable();
                next.SetIndicator(GetCursorIndicator());
                next.InnerOnEnable();
            }
        }
        lastNavigationX = x;
        if (pad.buttonSouth.wasPressedThisFrame && GetCursor() is DraggableItem item)
            item.OnClick();
    }

    /// <summary>Moves the cursor's indicator to a position.</summary>
    protected void SnapTo(Vector3 position) => GetCursorIndicator().rectTransform.position = position;

    // GetWorldCorners order: bottom left, top left, top right, bottom right.
    private static int CornerIndex(AbstractGamepadCursor.CornerPoint corner) => corner switch
    {
        AbstractGamepadCursor.CornerPoint.BottomLeft => 0,
        AbstractGamepadCursor.CornerPoint.TopLeft => 1,
        AbstractGamepadCursor.CornerPoint.TopRight => 2,
        _ => 3
    };

    /// <summary>
    /// An item of the panel the player picks up and drags: it carries the cursor when selected,
    /// shows a highlight and a shadow, and follows the pointer while held. Made with new, it drags
    /// the images it is given instead of itself.
    /// </summary>
    public partial class DraggableItem : AbstractGamepadCursor
    {
        [SerializeField] private Image highlight;
        [SerializeField] private ItemShadow itemShadow;

        /// <summary>The shadow's colour while the gamepad cursor is on the item.</summary>
        public Color shadowHighlightColor = new Color(1f, 0.92f, 0.016f, 1f);

        /// <summary>The highlight's tint.</summary>
        public Color highlightColor = new Color(239f / 255f, 1f, 0.5f, 1f);

        private Camera dragCamera;
        private RectTransform dragArea;
        private RectTransform heldItem;
        private Vector3 grabOffset;
        private Vector2? startPosition;
        private GameObject holder;

        public DraggableItem() { }

        /// <summary>Drags images through this camera's view.</summary>
        public DraggableItem(Camera camera) => dragCamera = camera;

        /// <summary>Drags a panel's images, held at the scale given.</summary>
        public DraggableItem(DraggableTaskPanel parent, RectTransform item, float draggingScale)
            : this(parent, draggingScale) => heldItem = item;

        /// <summary>Drags an object within a canvas.</summary>
        public DraggableItem(GameObject item, Canvas canvas)
        {
            heldItem = item.GetComponent<RectTransform>();
            dragArea = canvas != null ? canvas.GetComponent<RectTransform>() : null;
        }

        /// <summary>Set while an item is held.</summary>
        public bool isDragging { get => IsDragging; set => IsDragging = value; }

        /// <summary>While set, the item follows the pointer each frame.</summary>
        public bool FollowMouse { get; set; }

        /// <summary>The item being dragged (none when nothing is held).</summary>
        public RectTransform CurRectTransform
        {
            get => heldItem;
            set
            {
                heldItem = value;
                IsDragging = value != null;
                if (value != null && draggingScale != Vector2.zero) value.localScale = new Vector3(draggingScale.x, draggingScale.y, 1f);
            }
        }

        public Transform heldItemTransform => heldItem;

        /// <summary>The item's rect: the image it was given (made with new), else its own.</summary>
        public RectTransform RectTransform
        {
            get => heldItem != null ? heldItem : ((Component)this).transform as RectTransform;
            set => heldItem = value;
        }

        public Image ObjImage => Owner.GetComponent<Image>();

        public Image highlightImage => highlight != null ? highlight : highlight = ObjImage;

        public ItemShadow shadow
        {
            get
            {
                if (itemShadow == null)
                    itemShadow = Owner.TryGetComponent(out ItemShadow found) ? found : Owner.AddComponent<ItemShadow>();
                return itemShadow;
            }
        }

        // The object the item's visuals are on: its own, or one of its own for an item made with new.
        private GameObject Owner
        {
            get
            {
                GameObject own = ((Component)this).gameObject;
                if (own != null) return own;
                if (holder == null) holder = new GameObject("DraggableItem", typeof(RectTransform), typeof(Image));
                return holder;
            }
        }

        /// <summary>Starts holding an image; it comes to the front when asked.</summary>
        public void StartDragging(Image item, bool bringToFront = false) => StartDragging(item, bringToFront, out _);

        /// <summary>Starts holding an image and hands back its colour.</summary>
        public void StartDragging(Image item, bool bringToFront, out Color color)
        {
            color = item.color;
            heldItem = item.rectTransform;
            startPosition ??= heldItem.anchoredPosition;
            grabOffset = heldItem.position - PointerPosition();
            if (bringToFront) heldItem.SetAsLastSibling();
            IsDragging = true;
        }

        /// <summary>Lets go of the held item, back to where it was picked up when asked.</summary>
        public void StopDragging(bool returnToStart)
        {
            if (returnToStart && heldItem != null && startPosition.HasValue) heldItem.anchoredPosition = startPosition.Value;
            IsDragging = false;
            FollowMouse = false;
        }

        /// <summary>The held item follows the pointer.</summary>
        public void DragItem() => DragItem(0f);

        /// <summary>The held item follows the pointer, its grab offset turned by the angle given.</summary>
        public void DragItem(float angle)
        {
            if (!IsDragging || heldItem == null) return;
            Vector3 position = PointerPosition() + Quaternion.Euler(0f, 0f, angle) * grabOffset;
            heldItem.position = dragArea != null ? ClampTo(dragArea, position) : position;
        }

        /// <summary>The gamepad's confirm let go: the held item drops.</summary>
        public void ReleaseItem() => StopDragging(false);

        /// <summary>Drops the held item; nothing is held any more.</summary>
        public void Drop()
        {
            StopDragging(false);
            heldItem = null;
        }

        /// <summary>Picks this item up (to the front when asked), with a sound when one is given.</summary>
        public void GrabItem(bool bringToFront, AudioClip sound = null)
        {
            StartDragging(ObjImage != null ? ObjImage : Owner.GetComponent<Image>(), bringToFront);
            heldItem = RectTransform != null ? RectTransform : heldItem;
            if (sound != null) AudioManager.PlaySFX(sound, 1f, 1f);
        }

        public void DropItem() => StopDragging(false);

        /// <summary>A click picks the item up, or drops it when held.</summary>
        public void OnClick()
        {
            if (IsDragging) DropItem();
            else GrabItem(true);
        }

        public void ResetToStartPosition()
        {
            RectTransform own = heldItem != null ? heldItem : RectTransform;
            if (own != null && startPosition.HasValue) own.anchoredPosition = startPosition.Value;
        }

        /// <summary>The item is placed (or not): placed items stay where they are.</summary>
        public void FinalizeItem(bool placed)
        {
            InPlace = placed;
            IsDragging = false;
        }

        public void ResetLocalRotation()
        {
            if (heldItem != null) heldItem.localRotation = Quaternion.identity;
        }

        /// <summary>The rect the item may be dragged within.</summary>
        public void SetDraggableParent(RectTransform area) => dragArea = area;

        /// <summary>
        /// The highlight's rect, scaled: a probe copy of it, so the search for a neighbour can
        /// reach past the item without changing the highlight.
        /// </summary>
        public RectTransform GetHightlightRectTransform(Vector3 scale)
        {
            RectTransform source = highlightImage != null ? highlightImage.rectTransform : RectTransform;
            Transform existing = source.Find("HighlightProbe");
            RectTransform probe = existing != null
                ? (RectTransform)existing
                : new GameObject("HighlightProbe", typeof(RectTransform)).GetComponent<RectTransform>();
            probe.SetParent(source, false);
            probe.anchorMin = Vector2.zero;
            probe.anchorMax = Vector2.one;
            probe.sizeDelta = Vector2.zero;
            probe.anchoredPosition = Vector2.zero;
            probe.localScale = scale;
            return probe;
        }

        public RectTransform GetHightlightRectTransform() => GetHightlightRectTransform(Vector3.one);

        public override void InnerUpdate()
        {
            base.InnerUpdate();
            if (FollowMouse || IsDragging) DragItem();
        }

        private void LateUpdate()
        {
            if (FollowMouse) DragItem();
        }

        private Vector3 PointerPosition()
        {
            Vector3 screen = Input.mousePosition;
            if (dragCamera == null) return screen;
            screen.z = heldItem != null ? Mathf.Abs(dragCamera.transform.position.z - heldItem.position.z) : 0f;
            return dragCamera.ScreenToWorldPoint(screen);
        }

        private static Vector3 ClampTo(RectTransform area, Vector3 position)
        {
            Vector3[] corners = new Vector3[4];
            area.GetWorldCorners(corners);
            return new Vector3(Mathf.Clamp(position.x, corners[0].x, corners[2].x), Mathf.Clamp(position.y, corners[0].y, corners[2].y), position.z);
        }
    }
}

/// <summary>A draggable item's shadow: its colour, and the outline drawn with it.</summary>
public class ItemShadow : Shadow
{
    public Color color { get => effectColor; set => effectColor = value; }

    public Outline outline => TryGetComponent(out Outline found) ? found : gameObject.AddComponent<Outline>();
}
