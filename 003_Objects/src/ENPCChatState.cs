/// <summary>
/// The values of ENPCChatState that NPCManager.cs name.
/// </summary>
public enum ENPCChatState
{
    COMPLETED,
    READY
}
