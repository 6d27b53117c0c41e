/// <summary>
/// The names of the player's fields in the player cache.
/// </summary>
public static class PlayerManagerHelper
{
    /// <summary>The gifts sent to the player, not opened yet.</summary>
    public const string GiftsFieldCache = "gifts";
    /// <summary>When the player was last gifted (epoch seconds).</summary>
    public const string GetTimesGifted = "times_gifted";
    /// <summary>The gift rewards the player received and has not seen yet.</summary>
    public const string ReceivedGiftsCache = "received_gifts";

    /// <summary>The player's saved flight passes (JSON, by pass id).</summary>
    public static string GetPlayerFlightPass() => "player_flight_passes";
}
