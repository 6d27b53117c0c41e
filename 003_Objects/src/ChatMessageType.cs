/// <summary>
/// The values of ChatMessageType that NPCChatPanelHandler.cs name.
/// </summary>
public enum ChatMessageType
{
    SendFeedbackRequest
}
