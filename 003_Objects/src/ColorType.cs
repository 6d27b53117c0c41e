/// <summary>
/// The values of ColorType that MapSelectionHandler.cs, SandboxSettingHandler.cs name.
/// </summary>
public enum ColorType
{
    ColorType3Base,
    ColorType3Off,
    MaxLength,
    WHITE,
    BIRTHDAY_MONTH_FEBRUARY__BRIGHT_GRAY
}
