/// <summary>
/// The signed-in player's session values, set when the player logs in and read by the services
/// that act for the player (store, analytics).
/// </summary>
public static class StateStore
{
    public static string UserID { get; set; } = string.Empty;

    public static string UserEmail { get; set; } = string.Empty;

    /// <summary>The player's Steam id (0 when not signed in through Steam).</summary>
    public static ulong SteamID { get; set; }

    /// <summary>The Steam user's unique id (0 when none).</summary>
    public static ulong SteamUID { get; set; }

    /// <summary>The Steam id and system sent along with store receipts, when known.</summary>
    public static string OptionalSteamID { get; set; }

    public static string OptionalSteamOS { get; set; }
}
