using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

/// <summary>
/// Makes and joins the games: its creation handler, the rooms the last search found, and whether
/// the player is making or playing a game and the room it last joined.
/// </summary>
public class GameCreator : Singleton<GameCreator>, IMatchmakingCallbacks
{
    /// <summary>The room being joined: its map (location_index) and lobby type (lobby_type).</summary>
    public static class JoinGameData
    {
        public static readonly Dictionary<string, int> Data = new Dictionary<string, int> { ["location_index"] = 0, ["lobby_type"] = 0 };
    }

    public static bool IsCreating;
    public static bool IsPlaying;

    /// <summary>The name of the room last joined; empty until one is.</summary>
    public static string LastJoinedRoom = "";

    public List<LobbyRoomInfo> RoomsFromSearch = new List<LobbyRoomInfo>();

    private CreateRoomHandler createHandler;

    public CreateRoomHandler CreateHandler =>
        createHandler != null ? createHandler : createHandler = GetComponent<CreateRoomHandler>() ?? gameObject.AddComponent<CreateRoomHandler>();

    private void OnEnable() => PhotonNetwork.AddCallbackTarget(this);

    private void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);

    /// <summary>Joins the room of that code, making it (named as given) when it isn't there.</summary>
    public void CreateRoom(string roomCode, string roomName)
    {
        IsCreating = true;
        PhotonNetwork.JoinOrCreateRoom(roomCode, new RoomOptions { CustomRoomProperties = new ExitGames.Client.Photon.Hashtable { ["roomName"] = roomName } }, null);
    }

    public void OnJoinedRoom()
    {
        IsCreating = false;
        LastJoinedRoom = PhotonNetwork.CurrentRoom.Name;
    }

    public void OnCreatedRoom() { }
    public void OnCreateRoomFailed(short returnCode, string message) => IsCreating = false;
    public void OnJoinRoomFailed(short returnCode, string message) => IsCreating = false;
    public void OnJoinRandomFailed(short returnCode, string message) => IsCreating = false;
    public void OnLeftRoom() { }
    public void OnFriendListUpdate(List<FriendInfo> friendList) { }
}
