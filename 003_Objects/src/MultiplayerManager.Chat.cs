using System.Collections.Generic;
using Handlers.VisualsHandlers.Widgets;
using UnityEngine;

/// <summary>The session's chat: its group chats by channel.</summary>
public partial class MultiplayerManager
{
    /// <summary>The session's chat.</summary>
    public SessionChat Chat { get; } = new SessionChat();
}

/// <summary>The session's group chats, one per channel (made the first time the channel is asked for).</summary>
public class SessionChat
{
    public readonly Dictionary<string, GroupChat> groupChats = new Dictionary<string, GroupChat>();

    /// <summary>Makes sure the channel has its group chat (a chat object with its hold button).</summary>
    public GroupChat DontThinkOfMethod(string channel)
    {
        if (groupChats.TryGetValue(channel, out GroupChat chat) && chat != null)
            return chat;
        GameObject holder = new GameObject("GroupChat " + channel);
        chat = holder.AddComponent<GroupChat>();
        chat.channel = channel;
        holder.AddComponent<HoldButtonPanelHandler>();
        groupChats[channel] = chat;
        return chat;
    }
}
