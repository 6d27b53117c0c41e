/// <summary>
/// The values of ERoleType that SandboxSettingHandler.cs name.
/// </summary>
public enum ERoleType
{
    Soldier,
    MaxAggressors
}
