using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The gamepad as a whole for the panels: raised when it connects or disconnects, and with the
/// left stick's push after each frame of input while it is pushed.
/// </summary>
public static class GamepadController
{
    public static event Action<Vector2> OnLeftStickInput;
    public static event Action OnGamepadConnected;
    /// <summary>Raised with false (the panel is not closing) when the gamepad goes away.</summary>
    public static event Action<bool> OnGamepadDisconnected;

    static GamepadController()
    {
        InputSystem.onDeviceChange += (device, change) =>
        {
            if (!(device is Gamepad)) return;
            if (change == InputDeviceChange.Added || change == InputDeviceChange.Reconnected)
                OnGamepadConnected?.Invoke();
            else if (change == InputDeviceChange.Removed || change == InputDeviceChange.Disconnected)
                OnGamepadDisconnected?.Invoke(false);
        };
        InputSystem.onAfterUpdate += () =>
        {
            if (Gamepad.current == null) return;
            Vector2 stick = Gamepad.current.leftStick.ReadValue();
            if (stick != Vector2.zero)
                OnLeftStickInput?.Invoke(stick);
        };
    }

    public static bool IsGamepadConnected() => Gamepad.current != null;
}
