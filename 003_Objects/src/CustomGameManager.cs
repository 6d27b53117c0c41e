using UnityEngine;

/// <summary>
/// The game's run state as its singletons and panels see it: whether play is on, and whether the game is online.
/// </summary>
public static class CustomGameManager
{
    public enum NetworkState
    {
        Offline,
        Online
    }

    /// <summary>Online while the device reaches a network.</summary>
    public static NetworkState CurrentNetworkState =>
        Application.internetReachability != NetworkReachability.NotReachable ? NetworkState.Online : NetworkState.Offline;

    /// <summary>Whether the object may start up now: only while the game is playing.</summary>
    public static bool IsPlaying(Object obj)
    {
        return Application.isPlaying && obj != null;
    }

    /// <summary>Whether the object may be torn down for a scene change: while the game is playing.</summary>
    public static bool IsFreeToTransition(Object obj)
    {
        return Application.isPlaying;
    }
}
