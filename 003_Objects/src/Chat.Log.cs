using System.Collections.Generic;

/// <summary>The match's chat as the rooms post to it: system messages and coloured log lines.</summary>
public partial class Chat
{
    /// <summary>A line of the chat's log.</summary>
    public class LogLine
    {
        public string text;
        public string color;
        public bool bold;
        public bool italic;
        public bool timestamped;
        public string sender;
    }

    /// <summary>The match's chat.</summary>
    public static Chat instance { get; } = new Chat();

    /// <summary>The system messages posted, oldest first.</summary>
    public readonly List<Chat> systemMessages = new List<Chat>();

    /// <summary>The log lines added, oldest first.</summary>
    public readonly List<LogLine> logs = new List<LogLine>();

    /// <summary>The icon each system message shows, by its place in systemMessages.</summary>
    public readonly List<int> systemMessageIcons = new List<int>();

    /// <summary>Posts a system message (with the icon of that id) to the chat.</summary>
    public void SendSystemMessage(string text, int iconId)
    {
        systemMessages.Add(new Chat { type = ChatType.System, message = text, messageType = "ch" });
        systemMessageIcons.Add(iconId);
    }

    /// <summary>Adds a line in the colour (a hex code) to the chat's log.</summary>
    public void AddLog(string text, string color, bool bold, bool italic, bool timestamped, string sender)
    {
        logs.Add(new LogLine { text = text, color = color, bold = bold, italic = italic, timestamped = timestamped, sender = sender });
    }
}
