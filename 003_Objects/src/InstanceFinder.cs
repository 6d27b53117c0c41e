using Photon.Pun;

/// <summary>Tells what this client is: the master client is the server.</summary>
public static class InstanceFinder
{
    public static bool IsServer => PhotonNetwork.IsMasterClient;
}
