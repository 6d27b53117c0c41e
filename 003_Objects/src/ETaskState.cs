/// <summary>
/// The values of ETaskState that SandboxSettingHandler.cs name.
/// </summary>
public enum ETaskState
{
    Prompt,
    Start,
    Break,
    Idle
}
