/// <summary>
/// The values of ESettingsID that SandboxManager.cs name.
/// </summary>
public enum ESettingsID
{
    Environment
}
