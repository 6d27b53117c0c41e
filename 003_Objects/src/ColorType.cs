/// <summary>
/// The values of ColorType that MapSelectionHandler.cs, SandboxSettingHandler.cs name; MaxLength counts the colours before it.
/// </summary>
public enum ColorType
{
    ColorType3Base,
    ColorType3Off,
    WHITE,
    BIRTHDAY_MONTH_FEBRUARY__BRIGHT_GRAY,
    MaxLength
}
