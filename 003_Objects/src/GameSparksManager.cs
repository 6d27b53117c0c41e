using UnityEngine;

/// <summary>
/// The GameSparks backend, which the game no longer reaches: it is never available here, so the
/// moderator tools stay off and trying online only tells whether the player could be.
/// </summary>
public class GameSparksManager : Singleton<GameSparksManager>
{
    public static bool GameSparksAvailable => false;

    /// <summary>The account rank from which a player moderates.</summary>
    public const int ModeratorLevel = 5;

    public bool IsOnline { get; private set; }

    public void TryOnline(bool online) => IsOnline = online && GameSparksAvailable;

    public void Debug_IsHardReset() => Debug.Log("[GameSparks] hard reset asked while unavailable");
}
