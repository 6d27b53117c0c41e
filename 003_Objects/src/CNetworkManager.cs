using Photon.Pun;

/// <summary>The client's place in the network game: the host (master client), or offline.</summary>
public static class CNetworkManager
{
    public static bool IsHost => PhotonNetwork.IsMasterClient;

    public static bool IsOffline => PhotonNetwork.OfflineMode;
}
