/// <summary>
/// The values of ColorSkinType that SandboxSettingHandler.cs name.
/// </summary>
public enum ColorSkinType
{
    Luna,
    MaxLength
}
