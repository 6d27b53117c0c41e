using Photon.Pun;

/// <summary>
/// The menu's lobby connections, public and private: disconnects one, all, or all but one.
/// </summary>
public class DisconnectRooms : Singleton<DisconnectRooms>
{
    public RoomConnection PublicConnected;
    public RoomConnection PrivateConnected;

    /// <summary>Rooms can be pinged (listed) once the client is connected and ready.</summary>
    public bool ReadyToPing => PhotonNetwork.IsConnectedAndReady;

    public void Disconnect(RoomConnection connection)
    {
        if (connection != null) connection.DisconnectAll();
    }

    public void DisconnectAll()
    {
        Disconnect(PublicConnected);
        Disconnect(PrivateConnected);
    }

    public void DisconnectExcept(RoomConnection kept)
    {
        if (PublicConnected != kept) Disconnect(PublicConnected);
        if (PrivateConnected != kept) Disconnect(PrivateConnected);
    }
}
