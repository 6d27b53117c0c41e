using UnityEngine.InputSystem;

/// <summary>
/// What the player plays with: IsTouch when the device has a touchscreen.
/// </summary>
public static class InputDeviceHandler
{
    public static bool IsTouch => Touchscreen.current != null;
}
