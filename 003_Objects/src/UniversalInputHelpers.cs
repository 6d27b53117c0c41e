using UnityEngine.InputSystem;

/// <summary>Input questions the menus ask whatever the device: which one is in use, who holds the input.</summary>
public static class UniversalInputHelpers
{
    /// <summary>A gamepad while one is plugged in, else keyboard and mouse.</summary>
    public static InputDevice GetInputDevice() => Gamepad.current != null ? InputDevice.Gamepad : InputDevice.KeyboardMouse;

    /// <summary>Whether the navigation helper holds the input: it is live and a gamepad is in use.</summary>
    public static bool GetActiveInputClaimer(GamepadNavHelper helper) =>
        helper != null && helper.isActiveAndEnabled && GetInputDevice() == InputDevice.Gamepad;
}
