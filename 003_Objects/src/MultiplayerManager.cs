using Photon.Pun;

/// <summary>The game's multiplayer session: its Photon client and whether it plays offline.</summary>
public partial class MultiplayerManager : Singleton<MultiplayerManager>
{
    /// <summary>The session's Photon client as the game asks it about the local player.</summary>
    public class MultiplayerClient
    {
        /// <summary>The local player's id in the session.</summary>
        public string GetMyPlayerID() => PhotonNetwork.LocalPlayer?.UserId;

        /// <summary>Whether the client is connected to a server (offline mode counts as not).</summary>
        public bool IsConnected => PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode;
    }

    /// <summary>The session's Photon client.</summary>
    public MultiplayerClient PhotonClient { get; } = new();

    /// <summary>Whether the client plays without a server.</summary>
    public static bool isOffline(MultiplayerClient client) => client == null || !client.IsConnected;
}
