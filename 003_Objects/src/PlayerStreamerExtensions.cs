using Photon.Realtime;

/// <summary>Whether a player streams the game, from the "streamer" custom property they publish.</summary>
public static class PlayerStreamerExtensions
{
    public const string StreamerKey = "streamer";

    /// <summary>
    /// Whether the player streams (Item1), and whether they published it at all (Item2).
    /// </summary>
    public static (bool, bool) GetStreamer(this Player player)
    {
        if (player?.CustomProperties != null && player.CustomProperties.TryGetValue(StreamerKey, out object value) && value is bool streamer)
            return (streamer, true);
        return (false, false);
    }
}
