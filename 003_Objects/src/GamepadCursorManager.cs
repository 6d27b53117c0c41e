using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Scene-wide gamepad hub of the task panels: the panels register as gamepad interfaces, are told when a
/// gamepad comes and goes, get their per-frame gamepad update, and read the live cursors' state.
/// </summary>
public class GamepadCursorManager : Singleton<GamepadCursorManager>
{
    /// <summary>
    /// A live panel cursor as the panels read it each frame: where it points, whether its use button is
    /// held (button1Depressed) or went down this frame (buttonDepressedDown), and the layers it hits.
    /// A panel may set the buttons to press or release for the cursor until the next frame.
    /// </summary>
    public class ActiveCursor
    {
        public GamepadCursor cursor;
        public Vector3 pointerLocation;
        public bool button1Depressed;
        public bool buttonDepressedDown;
        public int layers = Physics2D.DefaultRaycastLayers;
    }

    /// <summary>Same as Instance, as the older panels write it.</summary>
    public new static GamepadCursorManager instance => Instance;

    /// <summary>The manager as the gamepad access handler of the panels.</summary>
    public static GamepadCursorManager GamepadHandler => Instance;

    /// <summary>The selection controller that moves the gamepad's selection between selectables.</summary>
    public static GamepadCursorController Controller => GamepadCursorController.Instance;

    /// <summary>Panels that are driven by the gamepad at the moment.</summary>
    public List<object> panelsUsingGamepad = new();

    /// <summary>The enabled panel cursors, refreshed every frame.</summary>
    public List<ActiveCursor> activeGamepadCursors = new();

    /// <summary>Seconds without a mouse move after which the mouse pointer is hidden for the gamepad.</summary>
    [SerializeField] private float hideCursorDelay = 2f;

    private readonly List<GamepadCursor.IGamepadCursor> registered = new();
    private bool gamepadWasConnected;
    private float hideCursorAt = float.PositiveInfinity;

    private Sprite[] customCursorFrames;
    private float customCursorFps;
    private float customCursorScale = 1f;
    private bool customCursorOn;

    /// <summary>Whether a gamepad is plugged in.</summary>
    public bool IsGamepadConnected() => Gamepad.current != null;

    /// <summary>The panel cursor in use: the first enabled one, or null when no panel cursor is live.</summary>
    public GamepadCursor GetCursor()
    {
        foreach (GamepadCursor cursor in FindObjectsOfType<GamepadCursor>())
        {
            if (cursor.isActiveAndEnabled)
                return cursor;
        }

        return null;
    }

    /// <summary>
    /// Registers a panel for gamepad callbacks; with a gamepad plugged in it is told at once. With
    /// hideMouseCursor the mouse pointer is hidden once the hide delay runs out.
    /// </summary>
    public void RegisterGamepadInterface(GamepadCursor.IGamepadCursor panel, bool hideMouseCursor = true)
    {
        if (registered.Contains(panel))
            return;

        registered.Add(panel);

        if (IsGamepadConnected())
        {
            panel.OnGamepadConnected();

            if (hideMouseCursor)
                HideCursorWhenTimerUp();
        }
    }

    /// <summary>Ends a panel's gamepad callbacks; a registered panel is told it lost the gamepad.</summary>
    public void UnregisterGamepadInterface(GamepadCursor.IGamepadCursor panel, bool closingPanel = true)
    {
        if (registered.Remove(panel) && IsGamepadConnected())
            panel.OnGamepadDisconnected(closingPanel);

        panelsUsingGamepad.Remove(panel);
    }

    /// <summary>Takes the gamepad from a panel that closes: no more callbacks, no longer a gamepad panel.</summary>
    public void RemoveGamepadAccess(object panel)
    {
        if (panel is GamepadCursor.IGamepadCursor gamepadPanel)
            registered.Remove(gamepadPanel);

        panelsUsingGamepad.Remove(panel);
    }

    /// <summary>Hides the mouse pointer once the hide delay has passed without the mouse moving.</summary>
    public void HideCursorWhenTimerUp()
    {
        hideCursorAt = Time.unscaledTime + hideCursorDelay;
    }

    /// <summary>
    /// Shows the frames as the cursor's image, played at fps and scaled, or goes back to the cursor's
    /// own image when on is false.
    /// </summary>
    public void ToggleCustomCursor(Sprite[] frames, float fps, bool on, float scale)
    {
        customCursorFrames = frames;
        customCursorFps = fps;
        customCursorOn = on;
        customCursorScale = on ? scale : 1f;

        GamepadCursor cursor = GetCursor();
        if (cursor != null)
            cursor.ShowCustomImage(on ? frames[0] : null, customCursorScale);
    }

    private void Update()
    {
        RefreshCursors();

        bool connected = IsGamepadConnected();
        if (connected != gamepadWasConnected)
        {
            gamepadWasConnected = connected;

            foreach (GamepadCursor.IGamepadCursor panel in registered.ToArray())
            {
                if (connected)
                    panel.OnGamepadConnected();
                else
                    panel.OnGamepadDisconnected(false);
            }
        }

        if (connected)
        {
            foreach (GamepadCursor.IGamepadCursor panel in registered.ToArray())
            {
                if (panel is GamepadCursor.IGamepadCursorUpdate updated)
                    updated.OnGamepadUpdate();
            }
        }

        if (Mouse.current != null && Mouse.current.delta.ReadValue() != Vector2.zero)
        {
            Cursor.visible = true;
            if (hideCursorAt != float.PositiveInfinity)
                hideCursorAt = Time.unscaledTime + hideCursorDelay;
        }
        else if (Time.unscaledTime >= hideCursorAt)
        {
            Cursor.visible = !connected || panelsUsingGamepad.Count == 0 && registered.Count == 0;
            hideCursorAt = float.PositiveInfinity;
        }

        if (customCursorOn && customCursorFrames is { Length: > 0 } && customCursorFps > 0f)
        {
            GamepadCursor cursor = GetCursor();
            int frame = (int)(Time.unscaledTime * customCursorFps) % customCursorFrames.Length;
            if (cursor != null)
                cursor.ShowCustomImage(customCursorFrames[frame], customCursorScale);
        }
    }

    /// <summary>Rebuilds the live cursor list from the enabled panel cursors.</summary>
    private void RefreshCursors()
    {
        activeGamepadCursors.Clear();

        foreach (GamepadCursor cursor in FindObjectsOfType<GamepadCursor>())
        {
            if (!cursor.isActiveAndEnabled)
                continue;

            activeGamepadCursors.Add(new ActiveCursor
            {
                cursor = cursor,
                pointerLocation = cursor.CurrentPosition(),
                button1Depressed = cursor.UseButtonClickedThisFrame(),
                buttonDepressedDown = cursor.UseButtonClicked()
            });
        }
    }
}
