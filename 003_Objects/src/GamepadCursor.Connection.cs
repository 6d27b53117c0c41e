using UnityEngine.InputSystem;

public partial class GamepadCursor
{
    /// <summary>Whether a gamepad is plugged in, so panels switch to their gamepad controls.</summary>
    public static bool WasGamepadConnected()
    {
        return Gamepad.current != null;
    }
}
