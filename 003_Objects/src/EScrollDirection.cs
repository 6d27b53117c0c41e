/// <summary>
/// The values of EScrollDirection that SandboxSettingHandler.cs name.
/// </summary>
public enum EScrollDirection
{
    Down,
    Both,
    Up
}
