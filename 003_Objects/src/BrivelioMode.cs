using UnityEngine.InputSystem;

/// <summary>
/// The gamepad mode of the order panels: while it is on, the panel follows the gamepad instead of
/// the mouse (a mouse click turns the panel's gamepad off).
/// </summary>
public static class BrivelioMode
{
    /// <summary>Whether the gamepad mode is on: a gamepad is plugged in and is the device in use.</summary>
    public static bool Active => Gamepad.current != null && InputDeviceManager.DeviceType == InputDevice.Gamepad;
}
