using System;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>
/// The calls the task panels make on their gamepad cursor: shown for a panel and placed where it
/// asks, the objects it can grab and overlaps, the select button, the lever rotation some panels
/// read from the stick, and the panel's gamepad hooks.
/// </summary>
public partial class GamepadCursor
{
    /// <summary>Set while every cursor is told to show (hidden by HideCursor).</summary>
    public static bool cursorVisible { get; private set; } = true;

    /// <summary>When set, panels ignore the gamepad cursor and read the mouse only.</summary>
    public static bool onlyUseMouse;

    /// <summary>Whether the panel starts its cursor on the gamepad.</summary>
    public bool startWithGamepad;

    /// <summary>The objects the cursor can grab in its panel.</summary>
    public List<GameObject> targets = new List<GameObject>();

    /// <summary>The objects the cursor is over.</summary>
    public List<GameObject> overlappingObjs = new List<GameObject>();

    /// <summary>The object the cursor points at (kept while locked).</summary>
    public GameObject targetObject;

    /// <summary>Raised with true when the mouse takes over the cursor, false when the gamepad does.</summary>
    public UnityEvent<bool> OnMouseControlled = new UnityEvent<bool>();

    /// <summary>The kind of item the gamepad selects in the panel.</summary>
    public SelectionTypeHandler selectionTypeHandler = new SelectionTypeHandler();

    // The lever rotation some panels read: the stick's angle (-1 when released), the cursor's
    // place for each band of the turn, and the cooldown between turns.
    public float currentGamepadAngle = -1f;
    public float currentGamepadX;
    public float currentGamepadY;
    public float memoryX;
    public float memoryY;
    public float leverCooldown;

    private bool targetLocked;
    private bool looping;
    private bool leverMode;
    private bool wasMouseControlled = true;
    public GameObject heldObject { get; private set; }

    public event Action GamepadConnectEvent { add => gamepadConnected += value; remove => gamepadConnected -= value; }
    public event Action<bool> GamepadDisconnectEvent { add => gamepadDisconnected += value; remove => gamepadDisconnected -= value; }
    public event Action GamepadUpdateEvent { add => gamepadUpdate += value; remove => gamepadUpdate -= value; }

    public partial interface IGamepadCursor
    {
        /// <summary>Whether a gamepad is plugged in.</summary>
        public static bool IsGamepadConnected => Gamepad.current != null;
    }

    public partial interface IGamepadCursorUpdate
    {
        /// <summary>The dispatcher that calls the registered panels' updates each frame.</summary>
        public static GamepadCursorUpdateDispatcher Instance => GamepadCursorUpdateDispatcher.Instance;
    }

    /// <summary>Whether the mouse drives the cursor (no gamepad plugged in).</summary>
    public bool MouseControlled => Gamepad.current == null;

    /// <summary>Whether the gamepad is the device in use.</summary>
    public bool isOnGamepad => Gamepad.current != null;

    /// <summary>Whether the gamepad moves the cursor now.</summary>
    public bool Control => canMoveCursor;

    /// <summary>Whether the select button is held (an item pinched).</summary>
    public bool IsPinching => mouseStateThisFrame;

    /// <summary>Whether the select button went down this frame.</summary>
    public bool PressedSelect => mouseStateThisFrame && !previousMouseState;

    public Vector2 CurrentPos => cursorRect.position;

    public Canvas currCanvas { get => canvas; set => canvas = value; }

    /// <summary>The rect the cursor lives and is kept in.</summary>
    public RectTransform IParent { get => mainFrame; set => mainFrame = value; }

    /// <summary>The cursor's own rect (the moving pointer).</summary>
    public RectTransform gamepadCursor => cursorRect;

    public EventSystem EventSystem => EventSystem.current;

    /// <summary>The object under the cursor.</summary>
    public GameObject ObjectHovered
    {
        get
        {
            if (EventSystem.current == null || cursorRect == null) return null;
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = cursorRect.position }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }
    }

    /// <summary>The object taken with the select button, until it is pressed again.</summary>
    public GameObject ObjectBeingDragged => heldObject;

    /// <summary>The panel's cursor, placed at a position and shown; none when the panel holds none.</summary>
    public static GamepadCursor Spawn(Vector3 position, string cursorName, int cursorID, TaskPanel owner)
    {
        GamepadCursor cursor = owner.GetComponentInChildren<GamepadCursor>(true);
        if (cursor == null) return null;
        cursor.gameObject.SetActive(true);
        cursor.SetPosition(position);
        return cursor;
    }

    /// <summary>Switches off the panel's cursor: it neither shows nor moves.</summary>
    public static void Disable(TaskPanel owner)
    {
        GamepadCursor cursor = owner.GetComponentInChildren<GamepadCursor>(true);
        if (cursor != null) cursor.DisableCursor();
    }

    /// <summary>A panel opened: the cursor shows and moves for it.</summary>
    public void OnPanelOpened(TaskPanel panel)
    {
        SetShowCursor(true);
        SetCanMoveCursor(true);
    }

    /// <summary>The panel closed: the cursor hides and stops.</summary>
    public void OnPanelClosed() => DisableCursor();

    public static void ShowCursor() => SetAllVisible(true);

    public static void HideCursor() => SetAllVisible(false);

    /// <summary>While false, SetGamepadState changes nothing (a panel holds the state it set).</summary>
    public static bool canChangeGamepadState = true;

    /// <summary>Every cursor shows while the gamepad is in use, and hides otherwise (unless the state is locked).</summary>
    public static void SetGamepadState(bool usingGamepad)
    {
        if (canChangeGamepadState)
            SetAllVisible(usingGamepad);
    }

    public Vector2 GetPosition() => cursorRect.position;

    public RectTransform GetXform() => cursorRect;

    public bool IsActive() => isActiveAndEnabled && Gamepad.current != null;

    public bool GamepadSupportEnabled() => !onlyUseMouse && Gamepad.current != null;

    public void AllowMovement(bool allow = true) => SetCanMoveCursor(allow);

    public void ToggleControl(bool control, bool show)
    {
        SetCanMoveCursor(control);
        SetShowCursor(show);
    }

    public void SetCursorPosition(Vector3 position) => SetPosition(position);

    public void SetImagePosition(Vector2 position) => cursorRect.position = position;

    public void SetCursorVisibility(bool visible)
    {
        showCursor = visible;
        if (cursorImage != null) cursorImage.enabled = visible;
    }

    /// <summary>While looping, the cursor going past a screen edge comes back in at the other.</summary>
    public void SetLooping(bool loop) => looping = loop;

    /// <summary>The cursor neither shows nor moves.</summary>
    public void DisableCursor()
    {
        SetShowCursor(false);
        SetCanMoveCursor(false);
    }

    public void FreeCursor() => SetCanMoveCursor(true);

    /// <summary>The grabbed item is let go.</summary>
    public void OnRelease() => SetHoldingItem(false);

    /// <summary>The cursor's targets are the clickable images under the root.</summary>
    public void RetrieveTarget(Transform root)
    {
        targets = root.GetComponentsInChildren<UnityEngine.UI.Graphic>(true)
            .Where(g => g.raycastTarget).Select(g => g.gameObject).Distinct().ToList();
    }

    public void AddItem(RectTransform item, int index)
    {
        targets.Remove(item.gameObject);
        targets.Insert(Mathf.Clamp(index, 0, targets.Count), item.gameObject);
    }

    public void RemoveCursor(RectTransform item) => targets.Remove(item.gameObject);

    public Vector2 GetTargetPosition(RectTransform target) => target.position;

    /// <summary>The cursor goes into the panel, above its contents.</summary>
    public void MoveCursor(TaskPanel panel)
    {
        transform.SetParent(panel.transform, false);
        transform.SetAsLastSibling();
    }

    /// <summary>The cursor goes back to the frame it lives in.</summary>
    public void BackCursor(RectTransform frame)
    {
        transform.SetParent(frame, false);
        mainFrame = frame;
    }

    /// <summary>The canvas and frame the cursor moves in; the cursor goes back to the frame's centre when asked.</summary>
    public void SetCanvasAndPanel(Canvas panelCanvas, RectTransform panel, bool recenter = true)
    {
        canvas = panelCanvas;
        mainFrame = panel;
        if (recenter && panel != null) SetPosition(panel.position);
    }

    /// <summary>The cursor shows while a gamepad is plugged in.</summary>
    public void HandleGamepadCursor() => SetCursorVisibility(Gamepad.current != null);

    /// <summary>The cursor is placed at the screen position and shows while a gamepad is plugged in.</summary>
    public void HandleGamepadCursor(Vector2 screenPosition)
    {
        SetPosition(screenPosition);
        HandleGamepadCursor();
    }

    /// <summary>The cursor serves the panel: it hears the panel's gamepad hooks.</summary>
    public void ConnectToTask(TaskPanel panel)
    {
        if (panel is IGamepadCursor hooks)
        {
            gamepadConnected -= hooks.OnGamepadConnected;
            gamepadConnected += hooks.OnGamepadConnected;
            gamepadDisconnected -= hooks.OnGamepadDisconnected;
            gamepadDisconnected += hooks.OnGamepadDisconnected;
        }
        if (panel is IGamepadCursorUpdate updates)
        {
            gamepadUpdate -= updates.OnGamepadUpdate;
            gamepadUpdate += updates.OnGamepadUpdate;
        }
    }

    public void ClearSelection()
    {
        targetObject = null;
        if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null);
    }

    /// <summary>Without a list, forgets every overlap; with one, forgets those objects.</summary>
    public void AddOverlapRemove(List<GameObject> removed)
    {
        if (removed == null) overlappingObjs.Clear();
        else overlappingObjs.RemoveAll(removed.Contains);
    }

    /// <summary>Points at the first object the cursor is over, unless the target is locked.</summary>
    public void TryUpdateTarget()
    {
        if (!targetLocked) targetObject = overlappingObjs.FirstOrDefault(o => o != null);
    }

    public void Lock() => targetLocked = true;

    public void Unlock() => targetLocked = false;

    /// <summary>
    /// Starts the lever rotation around a centre: the starting angle, the lever's reach, the
    /// frame padding, the lever object and the turn's speed.
    /// </summary>
    public void GetMouseStats(float centerX, float centerY, float angle, float reach, float framePadding, GameObject lever, float turnSpeed)
    {
        leverMode = true;
        currentGamepadAngle = angle;
        currentGamepadX = memoryX = centerX;
        currentGamepadY = memoryY = centerY;
        leverCooldown = turnSpeed;
    }

    /// <summary>The lever is let go: no angle.</summary>
    public void EndLeverRotate() => currentGamepadAngle = -1f;

    /// <summary>The panel closed: the lever rotation ends and the cursor lets go.</summary>
    public void OnClose()
    {
        leverMode = false;
        EndLeverRotate();
        heldObject = null;
        SetHoldingItem(false);
    }

    private void LateUpdate()
    {
        bool mouse = MouseControlled;
        if (mouse != wasMouseControlled)
        {
            wasMouseControlled = mouse;
            OnMouseControlled.Invoke(mouse);
        }

        if (PressedSelect) heldObject = heldObject == null ? ObjectHovered : null;

        if (leverMode && Gamepad.current != null)
        {
            Vector2 stick = Gamepad.current.rightStick.ReadValue();
            if (stick.magnitude < 0.5f) currentGamepadAngle = -1f;
            else if (currentGamepadAngle < 0f) currentGamepadAngle = (Mathf.Atan2(stick.y, stick.x) * Mathf.Rad2Deg + 360f) % 360f;
        }

        if (looping && cursorRect != null)
        {
            Vector3 position = cursorRect.position;
            position.x = Mathf.Repeat(position.x, Screen.width);
            position.y = Mathf.Repeat(position.y, Screen.height);
            cursorRect.position = position;
        }
    }

    private static void SetAllVisible(bool visible)
    {
        cursorVisible = visible;
        foreach (GamepadCursor cursor in FindObjectsOfType<GamepadCursor>())
            cursor.SetCursorVisibility(visible);
    }
}

/// <summary>The kind of item a panel's gamepad selects (matched against the items' ids).</summary>
[Serializable]
public class SelectionTypeHandler
{
    public int GamepadTaskType;
}

/// <summary>
/// Calls the OnGamepadUpdate of the panels registered with it, each frame.
/// </summary>
public class GamepadCursorUpdateDispatcher : Singleton<GamepadCursorUpdateDispatcher>
{
    private readonly List<GamepadCursor.IGamepadCursorUpdate> callbacks = new List<GamepadCursor.IGamepadCursorUpdate>();

    public void AddCallback(GamepadCursor.IGamepadCursorUpdate callback)
    {
        if (!callbacks.Contains(callback)) callbacks.Add(callback);
    }

    public void RemoveCallback(GamepadCursor.IGamepadCursorUpdate callback) => callbacks.Remove(callback);

    private void Update()
    {
        foreach (GamepadCursor.IGamepadCursorUpdate callback in callbacks.ToArray())
            callback.OnGamepadUpdate();
    }
}
