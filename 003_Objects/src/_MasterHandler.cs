using UnityEngine;

/// <summary>
/// The client's link to the master server: its connection and the handler that sends packets over it.
/// </summary>
public class _MasterHandler : MonoBehaviour
{
    private static _MasterHandler instance;

    private readonly ServerConnection serverConnection = new ServerConnection();
    private MasterNetworkHandler masterNetworkHandler;

    /// <summary>The master handler of the scene, made on first use.</summary>
    public static _MasterHandler GetMasterHandler()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<_MasterHandler>();
            if (instance == null)
                instance = new GameObject(nameof(_MasterHandler)).AddComponent<_MasterHandler>();
        }
        return instance;
    }

    public ServerConnection GetServerConnection() => serverConnection;

    public MasterNetworkHandler GetMasterNetworkHandler() =>
        masterNetworkHandler != null ? masterNetworkHandler : masterNetworkHandler = new MasterNetworkHandler(serverConnection);

    /// <summary>The connection to the master server; online once it has been opened.</summary>
    public class ServerConnection
    {
        private bool online;

        public bool IsServerOnline() => online;

        public void Open() => online = true;

        public void Close() => online = false;
    }
}
