using Photon.Pun;

/// <summary>The client's connection to the game's network.</summary>
public static class NetworkConnectionHandler
{
    public static bool IsConnectedToNetwork => PhotonNetwork.IsConnected;

    /// <summary>The server's clock, in milliseconds.</summary>
    public static int GetCurrentServerTimestamp() => PhotonNetwork.ServerTimestamp;
}
