/// <summary>
/// The values of ENPCChatAction that NPCManager.cs name.
/// </summary>
public enum ENPCChatAction
{
    SET_CHAT,
    OPEN_CHAT,
    CHOOSE_OPTION,
    CLOSE_CHAT,
    PLAYER_DIALOGUE,
    END_CHAT
}
