using Photon.Pun;

namespace Utilities
{
    /// <summary>The network's state.</summary>
    public static class Network
    {
        /// <summary>Connected to a server (not playing offline).</summary>
        public static bool IsConnectedToNetwork => PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode;
    }
}
