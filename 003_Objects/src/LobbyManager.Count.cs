public partial class LobbyManager
{
    /// <summary>How many players the room holds.</summary>
    public static int PLAYER_COUNT => Photon.Pun.PhotonNetwork.CurrentRoom != null ? Photon.Pun.PhotonNetwork.CurrentRoom.PlayerCount : 0;
}
