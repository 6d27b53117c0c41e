using System.Collections;
using Objects;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Events;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Hosting a game: the room is made on Photon with the game's settings, and once the player is in it the
/// game counts as hosted.
/// </summary>
public partial class HostButtonHandler
{
    public const string ModeProperty = "mode";
    public const string MapProperty = "map";
    public const string TopicProperty = "topic";
    public const string StartingRoleProperty = "startingRole";

    [SerializeField] private int maxPlayers = 16;

    /// <summary>Raised once the hosted room is joined.</summary>
    public UnityEvent onGameHosted = new UnityEvent();

    private IEnumerator Orchestration(bool isPrivate, EGameMode gameMode, EMap map, HangingOutInfo hangingOutInfo, SandboxInfo sandboxInfo)
    {
        var properties = new Hashtable
        {
            { ModeProperty, (byte)gameMode },
            { MapProperty, (byte)map }
        };
        if (hangingOutInfo != null)
            properties[TopicProperty] = hangingOutInfo.topic;
        if (sandboxInfo != null)
            properties[StartingRoleProperty] = (int)sandboxInfo.startingRole;

        var options = new RoomOptions { IsVisible = !isPrivate, MaxPlayers = maxPlayers, CustomRoomProperties = properties };
        if (!PhotonNetwork.CreateRoom(null, options))
            yield break;
        while (!PhotonNetwork.InRoom)
            yield return null;
        onGameHosted.Invoke();
    }
}
