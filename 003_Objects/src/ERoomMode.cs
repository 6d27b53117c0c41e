/// <summary>
/// The values of ERoomMode that NewSettingsPanelHandler.cs name.
/// </summary>
public enum ERoomMode
{
    Online
}
