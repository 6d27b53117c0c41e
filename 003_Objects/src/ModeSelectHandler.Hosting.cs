using Objects;
using UnityEngine;

/// <summary>
/// What hosting reads from the mode select screen: privacy, the mode chosen and the hanging out topic.
/// </summary>
public partial class ModeSelectHandler
{
    public const string HangingOutTopicKey = "hangingOutTopic";

    /// <summary>Whether the game to host is private (set by the screen's privacy toggle).</summary>
    public bool isPrivateGame;

    public bool IsPrivate() => isPrivateGame;

    /// <summary>The mode chosen, as its number.</summary>
    public int GetInternalState() => (int)_selectedBubble;

    /// <summary>The hanging out topic the player last chose (kept between sessions).</summary>
    public HangingOutInfo GetPersistantHangingOutInfo() => new HangingOutInfo { topic = PlayerPrefs.GetString(HangingOutTopicKey, string.Empty) };

    public void SetHangingOutTopic(string topic)
    {
        PlayerPrefs.SetString(HangingOutTopicKey, topic);
        PlayerPrefs.Save();
    }
}
