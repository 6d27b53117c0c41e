using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The drag panels' game settings and input: whether a gamepad is plugged in (and the callbacks
/// when one comes or goes), where the pointer was last, how fast the stick moves a held item, and
/// how long a burnt item takes to fade.
/// </summary>
public class BriveriaGame
{
    /// <summary>The one instance.</summary>
    public static BriveriaGame instance { get; } = new BriveriaGame();

    /// <summary>Raised when a gamepad is plugged in.</summary>
    public static event Action OnGamepadConnected
    {
        add => GamepadCursor.OnGamepadConnectedCallback += value;
        remove => GamepadCursor.OnGamepadConnectedCallback -= value;
    }

    /// <summary>Raised with false when the last gamepad is unplugged.</summary>
    public static event Action<bool> OnGamepadDisconnected
    {
        add => GamepadCursor.OnGamepadDisconnectedCallback += value;
        remove => GamepadCursor.OnGamepadDisconnectedCallback -= value;
    }

    /// <summary>How far (per second, in canvas units) full stick moves a held item.</summary>
    public float movementIntensityGamepad = 600f;

    /// <summary>Seconds a burnt item takes to fade out.</summary>
    public float destroyObjectTime = 1f;

    /// <summary>Whether a gamepad is plugged in.</summary>
    public bool IsGamepadConnected() => Gamepad.current != null;

    /// <summary>The pointer's last screen position: the gamepad cursor's while it is in use, the mouse's otherwise.</summary>
    public Vector3 lastMousePosition => GamepadCursorOverlay.IsActive ? (Vector3)GamepadCursor.Instance.CursorPosition : Input.mousePosition;
}

/// <summary>Calls the panels' input listeners once a frame while a gamepad is plugged in.</summary>
public class InputSystemListenerDispatcher : Singleton<InputSystemListenerDispatcher>
{
    private readonly List<Action> listeners = new List<Action>();

    public void Add(Action listener)
    {
        if (listener != null && !listeners.Contains(listener)) listeners.Add(listener);
    }

    public void Remove(Action listener) => listeners.Remove(listener);

    private void Update()
    {
        if (Gamepad.current == null) return;
        foreach (Action listener in listeners.ToArray()) listener();
    }
}
