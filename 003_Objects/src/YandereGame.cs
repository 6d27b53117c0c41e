using UnityEngine;

/// <summary>
/// The streamed game's hooks: the lobby's pet and the replay stream.
/// </summary>
public static class YandereGame
{
    /// <summary>The id of the pet shown in the lobby.</summary>
    public static string LobbyPetID;

    /// <summary>Stops the streaming replay, for the given reason.</summary>
    public static void StopStreamingReplay(string reason)
    {
        SuperManager.IsPlaying = false;
        Debug.Log("Replay stopped: " + reason);
    }
}
