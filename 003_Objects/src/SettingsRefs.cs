using UnityEngine.InputSystem;

/// <summary>The settings' view of the player's input: whether it plays with a keyboard (one is there and no gamepad is).</summary>
public static class SettingsRefs
{
    public static bool LocalUserIsHoldingKeyboard => Keyboard.current != null && Gamepad.current == null;
}
