/// <summary>
/// The values of ERoleRequirement that NewSettingsPanelHandler.cs name.
/// </summary>
public enum ERoleRequirement
{
    Kills
}
