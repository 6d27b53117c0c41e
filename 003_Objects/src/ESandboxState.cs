/// <summary>
/// The values of ESandboxState that SandboxSettingHandler.cs name.
/// </summary>
public enum ESandboxState
{
    Answering,
    Locked,
    Idle
}
