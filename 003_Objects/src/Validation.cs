using Handlers.GameHandlers;

/// <summary>
/// What kind of match and world the player is in.
/// </summary>
public static class Validation
{
    /// <summary>The key of the world the player starts in (its saved starting planet).</summary>
    public static string startWorldKey => Saver.GetInt("startingPlanet").ToString();

    /// <summary>Whether the match is a spot match, which names the player itself.</summary>
    public static bool IsSpotMatch() => GameHandler.Instance != null && GameHandler.Instance.CurrentSpotMatch != null;
}
