using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The calls the panel games make on their helper: the sticks of the first and second gamepads,
/// the task that holds the gamepad, the cursor that carries a picked item, and the input modes.
/// </summary>
public partial class GamepadTaskHelper
{
    #region The task holding the gamepad

    private static GamepadTaskHelper instance;

    /// <summary>The helper in use: the last one a task took, else the first one in the scene (none when there is none).</summary>
    public static GamepadTaskHelper Instance =>
        instance != null && instance.isActiveAndEnabled ? instance : instance = FindObjectOfType<GamepadTaskHelper>();

    /// <summary>The task the gamepad drives now.</summary>
    private Component gamepadTask;

    public Component GetGamepadTask() => gamepadTask;

    /// <summary>Whether a gamepad is detected for the helper.</summary>
    public bool IsConnected => gamepadDetected;

    /// <summary>Whether the gamepad is detected and in use (not the mouse).</summary>
    public bool CurrentlyUsingGamepad() => gamepadDetected && gamepadBeingUsed;

    /// <summary>
    /// The task takes the helper: its gamepad calls (IGamepadTask or IGamepadTaskSelectAndDrop)
    /// get the connects, selections and disconnects, and navigation starts at the first item.
    /// </summary>
    public void InitTask(Component task)
    {
        gamepadTask = task;
        instance = this;
        if (task is IGamepadTask gamepad)
            SetGamepadActions(gamepad.OnGamepadConnected, gamepad.OnGamepadDisconnect, gamepad.OnGamepadSelect);
        else if (task is IGamepadTaskSelectAndDrop selectAndDrop)
            SetSelectAndDropActions(selectAndDrop.OnGamepadSelect, selectAndDrop.OnGamepadDrop, selectAndDrop.OnGamepadDisconnect);
        Init();
    }

    /// <summary>(Re)starts the helper: navigation on, the first item highlighted, nothing picked.</summary>
    public void Init()
    {
        isSelected = false;
        SetNavigation(true);
        if (gamepadHelpers != null && gamepadHelpers.Count > 0)
            SwitchModes(-1, 0);
    }

    /// <summary>The task on the helper in use takes the gamepad.</summary>
    public static void RequestGamepadChange(Component task)
    {
        GamepadTaskHelper helper = Instance;
        if (helper == null) return;
        helper.gamepadTask = task;
        if (helper.gamepadDetected && task is IGamepadTask gamepad)
            gamepad.OnGamepadConnected();
    }

    /// <summary>The task lets go of the gamepad (if it still holds it).</summary>
    public static void ReleaseGamepadChange(Component task)
    {
        GamepadTaskHelper helper = Instance;
        if (helper == null || helper.gamepadTask != task) return;
        helper.gamepadTask = null;
        if (task is IGamepadTask gamepad)
            gamepad.OnGamepadDisconnect();
    }

    /// <summary>The gamepad connected: the task is told, as by a first gamepad press.</summary>
    public void OnGamepadConnected()
    {
        gamepadDetected = true;
        gamepadBeingUsed = true;
        onConnect?.Invoke();
    }

    /// <summary>The gamepad went away (or the panel closed): the task is told and every highlight goes off.</summary>
    public void OnDisconnectGamepad()
    {
        bool wasDetected = gamepadDetected;
        gamepadDetected = false;
        gamepadBeingUsed = false;
        isSelected = false;
        if (wasDetected)
            onDisconnect?.Invoke();
        if (gamepadHelpers != null)
            TurnOffAll();
    }

    /// <summary>The panel's contents were set up for the session: the helper starts.</summary>
    public void OnNetworkConnect()
    {
        Init();
        if (gamepadDetected)
            onConnect?.Invoke();
    }

    /// <summary>The panel's contents are not in use: the helper stops.</summary>
    public void OnNetworkDisconnect()
    {
        SetNavigation(false);
        OnDisconnectGamepad();
    }

    /// <summary>The panel closed: navigation stops, nothing stays picked and the cursor goes home.</summary>
    public void PanelClosed()
    {
        SetNavigation(false);
        isSelected = false;
        RevertCursor();
        if (gamepadHelpers != null)
            TurnOffAll();
    }

    /// <summary>Keeps the helper's navigation in the state asked (on while the panel runs).</summary>
    public void VerifyState(bool active)
    {
        if (canNavigate != active)
            SetNavigation(active);
        if (!active && gamepadHelpers != null)
            TurnOffAll();
    }

    /// <summary>
    /// A toggle made as with the right mouse button (such as opening one of two taps): the gamepad
    /// moves on to the next item.
    /// </summary>
    public void DoorToggleAsRightMouse()
    {
        if (gamepadHelpers == null || gamepadHelpers.Count == 0) return;
        SwitchModes(-1, (currentIndex + 1) % gamepadHelpers.Count);
    }

    #endregion

    #region Selection

    /// <summary>The item the gamepad is on.</summary>
    public GameObject currentItem =>
        gamepadHelpers != null && currentIndex >= 0 && currentIndex < gamepadHelpers.Count && gamepadHelpers[currentIndex] != null
            ? gamepadHelpers[currentIndex].gameObject : null;

    /// <summary>Whether the gamepad has picked an item up.</summary>
    public static bool IsGamepadSelectingItem() => Instance != null && Instance.isSelected;

    /// <summary>The item the helper in use is on.</summary>
    public static GameObject GetSelectedItem() => Instance != null ? Instance.currentItem : null;

    /// <summary>Whether the use button was pressed this frame on the helper in use.</summary>
    public static bool CheckUse() => Instance != null && Instance.use != null && Instance.use.WasPressedThisFrame();

    /// <summary>Moves the gamepad between the items, for the task that holds it.</summary>
    public void MoveGamepadSelection(Component task)
    {
        if (task == gamepadTask)
            CheckAndNavigate();
    }

    /// <summary>Where a dragged item goes with the gamepad: the item the gamepad is on, in the dragged item's space.</summary>
    public Vector2 DragPosition
    {
        get
        {
            GameObject target = currentItem;
            if (dragItemRct == null)
                return target != null ? (Vector2)target.transform.position : Vector2.zero;
            if (target == null)
                return dragItemRct.localPosition;
            Transform space = dragItemRct.parent;
            return space != null ? (Vector2)space.InverseTransformPoint(target.transform.position) : (Vector2)target.transform.position;
        }
    }

    #endregion

    #region Cursor

    /// <summary>The gamepad's cursor; a panel may put it under a picked item, and RevertCursor puts it back.</summary>
    [SerializeField] public RectTransform cursor;

    /// <summary>Whether the cursor is back under its own parent.</summary>
    [NonSerialized] public bool cursorReverted = true;

    private Transform cursorHome;

    /// <summary>Puts the cursor back under its own parent, dropping what it carried.</summary>
    public void RevertCursor()
    {
        if (cursor == null || cursorReverted) return;
        if (cursorHome == null) cursorHome = transform;
        cursor.SetParent(cursorHome, true);
        cursorReverted = true;
    }

    private void Start()
    {
        if (cursor != null) cursorHome = cursor.parent;
    }

    #endregion

    #region Input modes and right stick

    [Header("Input mode hints")]
    [SerializeField] private GameObject gamepadHint;
    [SerializeField] private GameObject gamepadTutorialHint;
    [SerializeField] private GameObject keyboardMouseHint;

    /// <summary>Shows the gamepad hint (use A) in place of the others.</summary>
    public void SetGamepadMode(bool on) => ShowHint(on ? gamepadHint : null);

    /// <summary>Shows the gamepad tutorial in place of the hints.</summary>
    public void SetGamepadTutorialMode(bool on) => ShowHint(on ? gamepadTutorialHint : null);

    /// <summary>Shows the mouse and keyboard hint in place of the others.</summary>
    public void SetKeyboardMouseMode(bool on) => ShowHint(on ? keyboardMouseHint : null);

    private void ShowHint(GameObject shown)
    {
        foreach (GameObject hint in new[] { gamepadHint, gamepadTutorialHint, keyboardMouseHint })
            if (hint != null) hint.SetActive(hint == shown);
    }

    /// <summary>Raised with the right stick's up-down push, while the helper was enabled with rightStickScroll.</summary>
    public event Action<float> OnRightStickScroll;

    /// <summary>Enables the helper as its own OnEnable does; with rightStickScroll the right stick also scrolls.</summary>
    public void OnEnable(bool rightStickScroll)
    {
        OnEnable();
        if (rStick == null) return;
        rStick.performed -= RightStickScrolled;
        if (rightStickScroll)
            rStick.performed += RightStickScrolled;
    }

    private void RightStickScrolled(InputAction.CallbackContext context) =>
        OnRightStickScroll?.Invoke(context.ReadValue<Vector2>().y);

    #endregion

    /// <summary>The first gamepad's left stick, zero when none is plugged in.</summary>
    public Vector2 GetDirectionPlayer1() => GetLeftStick(0);

    /// <summary>The second gamepad's left stick, zero when fewer are plugged in.</summary>
    public Vector2 GetDirectionPlayer2() => GetLeftStick(1);

    /// <summary>Shows or hides the helper's children (the button hints over the panel).</summary>
    public void SetChildren(bool _show)
    {
        foreach (Transform _child in transform)
            _child.gameObject.SetActive(_show);
    }

    private static Vector2 GetLeftStick(int _gamepad)
    {
        var _gamepads = Gamepad.all;
        return _gamepad < _gamepads.Count ? _gamepads[_gamepad].leftStick.ReadValue() : Vector2.zero;
    }
}
