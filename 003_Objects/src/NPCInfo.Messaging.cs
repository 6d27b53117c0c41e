using System;

/// <summary>
/// The NPC's owner, look and messages, as the chat shows them.
/// </summary>
public partial class NPC
{
    /// <summary>
    /// A message the NPC said.
    /// </summary>
    [Serializable]
    public class ChatMessage
    {
        public string Message;
    }

    /// <summary>
    /// The NPC's messages: the last one it said.
    /// </summary>
    [Serializable]
    public class MessageLog
    {
        public ChatMessage LastMessage;
    }

    /// <summary>
    /// The NPC's colours (hex codes) and the gradient they are drawn with.
    /// </summary>
    [Serializable]
    public class ColorSet
    {
        public int Type;
        public string StartColor, EndColor, OutlineColor, GlowColor;
        public string GradientInnerStart, GradientInnerEnd, GradientOuterStart, GradientOuterEnd;
        public string SecondaryGradientOuterStart, SecondaryGradientOuterEnd;
    }

    /// <summary>
    /// The NPC's look: its colours.
    /// </summary>
    [Serializable]
    public class Look
    {
        public ColorSet Colors = new ColorSet();
    }

    public MessageLog Messaging = new MessageLog();

    public Look Appearance = new Look();

    /// <summary>The id of the player who grew the NPC.</summary>
    public string Owner => owner;

    /// <summary>The items the NPC wears.</summary>
    public NPCCosmetic UnlockableAppearance => cosmetic;
}
