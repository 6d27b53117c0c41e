/// <summary>A chat message as the NPC chats send it: its type, sender and the feedback it may carry.</summary>
public partial class Chat
{
    public Chat()
    {
    }

    /// <summary>"s" sent by the player, "r" the NPC's reply (or a request of the history), "ch" a system message.</summary>
    public string messageType;

    public string senderId;

    public bool isMine;

    /// <summary>Whether everyone sees the message (hidden ones only game masters see).</summary>
    public bool visible = true;

    public Handlers.ChatHandlers.Feedback feedback;
}
