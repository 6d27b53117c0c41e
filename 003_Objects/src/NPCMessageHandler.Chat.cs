/// <summary>A message of an NPC chat: its text, sender, NPC and metadata.</summary>
public partial class NPCMessageHandler
{
    public NPC encounteredNPC;

    public string ChatId { get; private set; }

    public string MetadataSender { get; private set; }

    /// <summary>The chat container (tab) the message is in.</summary>
    public int Container { get; private set; }

    /// <summary>Sets the text and lays the message out again (at once with forceUpdate).</summary>
    public void SetMessage(string text, bool forceUpdate)
    {
        message = text ?? string.Empty;
        CheckSizing(forceUpdate);
    }

    public void SetContainer(int container) => Container = container;

    /// <summary>Shows the message as the NPC's: its looks and colours, keeping the text.</summary>
    public void SetNPCData(NPC npc)
    {
        if (npc == null)
            return;
        string text = message;
        InitializeNPCMessage(npc);
        message = text;
        CheckSizing(true);
    }

    public void SetSender(string senderName)
    {
        sender = senderName;
        if (senderText != null)
            senderText.text = senderName;
    }

    /// <summary>Marks the message as the player's own (or not).</summary>
    public void SetMekName(bool isMe)
    {
        IsMe = isMe;
        isLocal = isMe;
    }

    /// <summary>The message's chat and sender; a message not visible is hidden.</summary>
    public void MetadataSetup(string chatId, string metadataSender, bool visible)
    {
        ChatId = chatId;
        MetadataSender = metadataSender;
        gameObject.SetActive(visible);
    }
}
