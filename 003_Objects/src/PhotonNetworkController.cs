using Photon.Pun;

/// <summary>
/// The menu's Photon side: the region the player prefers, joining public and private games, and
/// whether the player is leaving the lobby for a game.
/// </summary>
public partial class PhotonNetworkController : Singleton<PhotonNetworkController>
{
    /// <summary>The player prefs key of the region preferred.</summary>
    public const string RegionKey = "PreferredRegion";

    public bool ExitingLobby;

    /// <summary>The region preferred, as its index in the region lists (0: the best).</summary>
    public int PreferredRegion;

    public void JoinPublicGame(string roomName) => JoinGame(roomName, DisconnectRooms.Instance.PublicConnected);

    public void JoinPrivateGame(string roomName) => JoinGame(roomName, DisconnectRooms.Instance.PrivateConnected);

    private static void JoinGame(string roomName, RoomConnection connection)
    {
        if (connection != null) connection.roomName = roomName;
        PhotonNetwork.JoinRoom(roomName);
    }
}
