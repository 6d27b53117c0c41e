/// <summary>
/// The values of ButtonStatus that SandboxSettingHandler.cs name.
/// </summary>
public enum ButtonStatus
{
    Selected
}
