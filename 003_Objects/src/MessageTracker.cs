using System.Collections.Generic;

/// <summary>
/// The game's tracked messages (by id): each sent once is recorded.
/// </summary>
public class MessageTracker
{
    public static MessageTracker Instance { get; } = new MessageTracker();

    public readonly List<string> sent = new List<string>();

    public void SendMessage(string messageId) => sent.Add(messageId);
}
