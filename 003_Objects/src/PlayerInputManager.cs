using UnityEngine.InputSystem;

/// <summary>The devices the local player plays with.</summary>
public class PlayerInputManager : Singleton<PlayerInputManager>
{
    /// <summary>The gamepad in use, none when no gamepad is plugged in.</summary>
    public Gamepad Gamepad => Gamepad.current;

    /// <summary>Whether the local player plays with the gamepad now (not mouse and keyboard).</summary>
    public static bool IsCurrentlyUsingGamepad => InputManager.HasInstance && InputManager.Instance.GetGamepadBeingUsed();
}
