/// <summary>
/// The values of AppearanceType that NPCChatPanelHandler.cs name.
/// </summary>
public enum AppearanceType
{
    Animation,
    Paperdoll
}
