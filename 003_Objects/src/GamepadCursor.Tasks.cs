using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The cursor as the older task panels use it: the live cursor found statically, its position read
/// and set, the panel it tracks on screen, the hover and hold state a panel shows on it, the drag
/// step that moves a held item, and the static connect and disconnect callbacks.
/// </summary>
public partial class GamepadCursor
{
    /// <summary>The kind of panel the cursor tracks (the minigame panels use their own look).</summary>
    public enum PanelType
    {
        Regular,
        Ralvito
    }

    private static GamepadCursor live;

    /// <summary>The cursor in use: the first enabled one, or null when none is live.</summary>
    public static GamepadCursor Instance
    {
        get
        {
            if (live == null || !live.isActiveAndEnabled)
                live = FindObjectsOfType<GamepadCursor>().FirstOrDefault(c => c.isActiveAndEnabled);
            return live;
        }
    }

    /// <summary>Same as Instance, as the older panels write it.</summary>
    public static GamepadCursor instance => Instance;

    /// <summary>The rect of the cursor in use, or null when none is live.</summary>
    public static RectTransform Cursor => Instance != null ? Instance.cursorRect : null;

    /// <summary>Whether every cursor is hidden; setting it hides or shows them all.</summary>
    public static bool hide
    {
        get => !cursorVisible;
        set => SetAllVisible(!value);
    }

    /// <summary>True only while the connect and disconnect callbacks run for a real plug or unplug.</summary>
    public static bool GamepadConnectDisconnectInvoked => GamepadConnectionWatcher.Notifying;

    /// <summary>Raised when a gamepad is plugged in.</summary>
    public static event Action OnGamepadConnectedCallback
    {
        add => GamepadConnectionWatcher.Instance.Connected += value;
        remove { if (GamepadConnectionWatcher.HasInstance) GamepadConnectionWatcher.Instance.Connected -= value; }
    }

    /// <summary>Raised with false when the last gamepad is unplugged.</summary>
    public static event Action<bool> OnGamepadDisconnectedCallback
    {
        add => GamepadConnectionWatcher.Instance.Disconnected += value;
        remove { if (GamepadConnectionWatcher.HasInstance) GamepadConnectionWatcher.Instance.Disconnected -= value; }
    }

    /// <summary>The camera that draws the canvas: the main camera for an overlay canvas, none without a canvas.</summary>
    public static Camera FindCamFromOverlay(Canvas overlay)
    {
        if (overlay == null) return null;
        if (overlay.renderMode == RenderMode.ScreenSpaceOverlay || overlay.worldCamera == null) return Camera.main;
        return overlay.worldCamera;
    }

    private PanelType trackedPanelType;
    private Vector3? trackedScreenPoint;
    private GameObject trackedOverlay;

    private bool hoverState;
    private bool grabbableState;

    /// <summary>The panel type the cursor tracks now.</summary>
    public PanelType TrackedPanelType => trackedPanelType;

    /// <summary>The screen point of the tracked panel, or null while it follows an overlay.</summary>
    public Vector3? TrackedScreenPoint => trackedScreenPoint;

    /// <summary>The cursor's own rect (the moving pointer).</summary>
    public RectTransform cursorMain => cursorRect;

    /// <summary>The cursor's own rect.</summary>
    public RectTransform rect => cursorRect;

    /// <summary>Whether the cursor is live and a gamepad drives it.</summary>
    public bool isActive => IsActive();

    /// <summary>Whether the cursor is over a button, toggle or other selectable.</summary>
    public bool isHoveringSelectableObject => ObjectHovered != null && ObjectHovered.GetComponentInParent<Selectable>() != null;

    /// <summary>The object under the cursor.</summary>
    public GameObject hoveredObject => ObjectHovered;

    /// <summary>Whether the cursor shows and moves; setting it turns both on or off.</summary>
    public bool useCursor
    {
        get => canMoveCursor && showCursor;
        set
        {
            SetCanMoveCursor(value);
            SetShowCursor(value);
        }
    }

    /// <summary>The state of the live cursor's use button (released when no cursor is live).</summary>
    public static GamepadButtonState CurrentButtonState
    {
        get
        {
            GamepadCursor cursor = Instance;
            if (cursor == null || !cursor.mouseStateThisFrame) return GamepadButtonState.Released;
            return cursor.previousMouseState ? GamepadButtonState.NuttingHeld : GamepadButtonState.Pressed;
        }
    }

    /// <summary>Where the cursor was last put (by the gamepad or a panel).</summary>
    public Vector2 GetLastUsedPosition() => cursorRect != null ? (Vector2)cursorRect.position : lastPosition;

    /// <summary>Whether the gamepad moves between the panel's items (navigation) rather than freely.</summary>
    public bool useNavigation
    {
        get => canNavigate;
        set => canNavigate = value;
    }

    /// <summary>The cursor's screen position.</summary>
    public Vector2 CursorPosition
    {
        get => cursorRect.position;
        set => SetPosition(value);
    }

    /// <summary>The cursor shows and moves again where it is.</summary>
    public void ActivateCursor()
    {
        gameObject.SetActive(true);
        SetShowCursor(true);
        SetCanMoveCursor(true);
    }

    /// <summary>The panel gives the cursor up: it neither shows nor moves and lets go.</summary>
    public void RemoveCursor()
    {
        SetHoldingItem(false);
        heldObject = null;
        DisableCursor();
    }

    /// <summary>The cursor goes to the middle of the screen.</summary>
    public void CenterCursor() => SetPosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f));

    /// <summary>The cursor goes back to the middle of its frame (of the screen without one).</summary>
    public void ResetCursorPosition()
    {
        if (mainFrame != null) SetPosition(mainFrame.position);
        else CenterCursor();
    }

    /// <summary>The cursor goes to a local position of the given space.</summary>
    public void MoveCursorTo(Vector3 localPosition, RectTransform space)
    {
        SetPosition(space != null ? space.TransformPoint(localPosition) : localPosition);
    }

    /// <summary>The cursor tracks a panel at this screen point.</summary>
    public void SetPanelTracker(Vector3 screenPoint, PanelType type)
    {
        trackedScreenPoint = screenPoint;
        trackedOverlay = null;
        trackedPanelType = type;
    }

    /// <summary>The cursor goes back to the overlay: it moves in the overlay's canvas and rect.</summary>
    public void SetPanelTracker(GameObject overlay, PanelType type)
    {
        trackedScreenPoint = null;
        trackedOverlay = overlay;
        trackedPanelType = type;
        if (overlay == null) return;
        if (overlay.TryGetComponent(out Canvas overlayCanvas)) canvas = overlayCanvas;
        if (overlay.transform is RectTransform overlayRect) mainFrame = overlayRect;
    }

    /// <summary>
    /// Whether the panel should pour or scrub this frame: the mouse wheel turned, or the gamepad's
    /// use button is held on this cursor.
    /// </summary>
    public bool ProcessScrollWheel(Canvas panelCanvas)
    {
        if (panelCanvas != null) canvas = panelCanvas;
        if (Input.mouseScrollDelta.y != 0f) return true;
        return isActiveAndEnabled && Gamepad.current != null && mouseStateThisFrame;
    }

    /// <summary>
    /// The hover state a panel shows on the cursor: the highlight colour when the hovered object can
    /// be grabbed. A held object follows the cursor.
    /// </summary>
    public void SetState(bool hovering, bool holding, bool locked, bool grabbable)
    {
        hoverState = hovering;
        grabbableState = grabbable && !locked;
        SetHoldingItem(holding || heldObject != null);
        if (cursorImage != null) cursorImage.color = grabbableState ? highlightedColor : unhighlightedColor;
        if (heldObject != null) heldObject.transform.position = cursorRect.position;
    }

    /// <summary>Whether the select button went down this frame.</summary>
    public bool DragStart() => PressedSelect;

    /// <summary>Whether the select button came up this frame.</summary>
    public bool DragStop() => !mouseStateThisFrame && previousMouseState;

    /// <summary>
    /// The cursor takes hold of the object. On the frame the select button goes down the cursor
    /// takes the hovered object itself, so the hold is left to it then.
    /// </summary>
    public void TryHold(GameObject target)
    {
        if (target == null) return;
        if (!PressedSelect) heldObject = target;
        SetHoldingItem(true);
    }

    /// <summary>The held object is let go.</summary>
    public void DropObject()
    {
        heldObject = null;
        SetHoldingItem(false);
    }

    /// <summary>A short pulse of the cursor (a grab).</summary>
    public void Animate()
    {
        if (cursorRect == null) return;
        cursorRect.localScale = Vector3.one;
        cursorRect.DOScale(1.2f, 0.1f).SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// The drag step of a held item: where the item goes (the cursor's position kept inside the
    /// panel's area), whether it is over one of the drop targets, and whether the button is still
    /// down (the item's own button or the gamepad's).
    /// </summary>
    public Vector3 PostUpdate(DraggableTaskPanel.DraggableItem item, bool lockX, bool buttonClick, Rect area,
        bool lockY, bool snapToItem, ref bool isOverTask, List<RectTransform> tasks, ref bool clickDown)
    {
        Vector3 position = cursorRect.position;

        if (mainFrame != null && area.width > 0f && area.height > 0f)
        {
            Vector3 local = mainFrame.InverseTransformPoint(position);
            local.x = Mathf.Clamp(local.x, area.xMin, area.xMax);
            local.y = Mathf.Clamp(local.y, area.yMin, area.yMax);
            position = mainFrame.TransformPoint(local);
        }

        Vector3 itemPosition = item != null && item.RectTransform != null ? item.RectTransform.position : position;
        if (lockX) position.x = itemPosition.x;
        if (lockY) position.y = itemPosition.y;
        if (snapToItem && item != null) SetPosition(position);

        isOverTask = tasks != null && tasks.Any(t => t != null && RectTransformUtility.RectangleContainsScreenPoint(t, position, null));
        clickDown = buttonClick || mouseStateThisFrame;
        SetHoldingItem(clickDown);
        return position;
    }
}

/// <summary>The state of a gamepad cursor's use button: up, pressed this frame, or held down.</summary>
public enum GamepadButtonState
{
    Released,
    Pressed,
    NuttingHeld
}

/// <summary>
/// Watches the gamepads coming and going and tells the listeners of GamepadCursor's static
/// connect and disconnect callbacks.
/// </summary>
public class GamepadConnectionWatcher : Singleton<GamepadConnectionWatcher>
{
    /// <summary>True only while the callbacks run.</summary>
    public static bool Notifying { get; private set; }

    public event Action Connected;
    public event Action<bool> Disconnected;

    private bool wasConnected;

    protected override void Awake()
    {
        base.Awake();
        wasConnected = Gamepad.current != null;
    }

    private void Update()
    {
        bool connected = Gamepad.current != null;
        if (connected == wasConnected) return;
        wasConnected = connected;

        Notifying = true;
        try
        {
            if (connected) Connected?.Invoke();
            else Disconnected?.Invoke(false);
        }
        finally
        {
            Notifying = false;
        }
    }
}
