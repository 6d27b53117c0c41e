using Photon.Pun;
using Photon.Realtime;

/// <summary>A player of the room as the third-person code sends its events from: the network player.</summary>
public partial class PhotonPlayer_TPS
{
    /// <summary>The room's network player.</summary>
    public Player Player { get; }

    public PhotonPlayer_TPS(Player player) => Player = player;

    /// <summary>The player's number in the room (-1 when it is in none).</summary>
    public int ActorNumber => Player != null ? Player.ActorNumber : -1;

    /// <summary>This client's player.</summary>
    public static PhotonPlayer_TPS GamePlayer => new PhotonPlayer_TPS(PhotonNetwork.LocalPlayer);
}
