using Photon.Pun;

/// <summary>Tells what this client is: the master client is the server; and finds its network manager.</summary>
public static partial class InstanceFinder
{
    public static bool IsServer => PhotonNetwork.IsMasterClient;

    /// <summary>The network manager, when there is one.</summary>
    public static Assets.CoreScripts.NetworkManager NetworkManager =>
        Assets.CoreScripts.NetworkManager.HasInstance ? Assets.CoreScripts.NetworkManager.Instance : null;
}
