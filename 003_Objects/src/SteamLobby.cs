using Photon.Pun;

/// <summary>The kind of lobby the player is in, read from the room the client is in.</summary>
public static class SteamLobby
{
    public enum LobbyType
    {
        None,
        Private,
        Public,
        Proximity
    }

    /// <summary>
    /// None outside a room; in a room, Proximity when the room has proximity chat on
    /// (LobbyRoomList.ProximityRoom), else Public when it is listed and Private when not.
    /// </summary>
    public static LobbyType CurrentLobbyType =>
        !PhotonNetwork.InRoom ? LobbyType.None
        : LobbyRoomList.ProximityRoom ? LobbyType.Proximity
        : PhotonNetwork.CurrentRoom.IsVisible ? LobbyType.Public : LobbyType.Private;
}

/// <summary>The lobby room list's state: whether a friend is in the room and whether it uses proximity chat.</summary>
public static class LobbyRoomList
{
    public static bool FriendActive;
    public static bool ProximityRoom;
}
