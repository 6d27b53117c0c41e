/// <summary>
/// Input action files the UI loads at runtime.
/// </summary>
public static class ModFiles {

    /// <summary>The gamepad cursor's actions: map "UIInput" with D-Pad, L-Stick, Jump and Close.</summary>
    public const string file20 = @"{""name"":""GamepadCursor"",""maps"":[{""name"":""UIInput"",
""actions"":[{""name"":""D-Pad"",""type"":""Value"",""expectedControlType"":""Vector2""},{""name"":""L-Stick"",""type"":""Value"",""expectedControlType"":""Vector2""},
{""name"":""Jump"",""type"":""Button"",""expectedControlType"":""Button""},{""name"":""Close"",""type"":""Button"",""expectedControlType"":""Button""}],
""bindings"":[{""path"":""<Gamepad>/dpad"",""action"":""D-Pad""},{""path"":""<Gamepad>/leftStick"",""action"":""L-Stick""},
{""path"":""<Gamepad>/buttonSouth"",""action"":""Jump""},{""path"":""<Gamepad>/buttonEast"",""action"":""Close""}]}]}";
}
