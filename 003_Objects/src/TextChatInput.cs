/// <summary>
/// The chat's text input; with a gamepad it types through the on-screen keyboard.
/// </summary>
public static class TextChatInput
{
    /// <summary>True while the player plays with a gamepad.</summary>
    public static bool IsUsingGamepad => InputManager.HasInstance && InputManager.Instance.GetGamepadBeingUsed();
}
