using UnityEngine;

/// <summary>
/// What the on-screen joystick asks of the services: whether they block the player's input now
/// (a blocking request runs), the lobby's object while the player is in the lobby, and the level
/// last played.
/// </summary>
public partial class GameServices
{
    private static int blockingRequests;

    /// <summary>The lobby's object while the player is in the lobby; none in a level.</summary>
    public static GameObject APM { get; set; }

    /// <summary>Whether a blocking request runs (the player's input waits).</summary>
    public static bool IsBlocked() => blockingRequests > 0;

    /// <summary>A blocking request starts.</summary>
    public static void BeginBlockingRequest() => blockingRequests++;

    /// <summary>A blocking request ended.</summary>
    public static void EndBlockingRequest() => blockingRequests = Mathf.Max(0, blockingRequests - 1);

    /// <summary>The id of the level last played (kept as "LevelID" by Global.SetLevelID).</summary>
    public static string GetCachedGGLevel() => PlayerPrefs.GetString("LevelID", string.Empty);
}
