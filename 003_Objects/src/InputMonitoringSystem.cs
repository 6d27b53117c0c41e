/// <summary>
/// Watches which device the player used last.
/// </summary>
public static class InputMonitoringSystem
{
    /// <summary>Whether the player's last input came from a gamepad.</summary>
    public static bool wasLastUseGamepad => InputManager.Instance.GetGamepadBeingUsed();
}
