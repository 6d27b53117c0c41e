using Photon.Pun;
using UnityEngine;

/// <summary>
/// One of the menu's two lobby connections (public and private rooms): the room joined through it,
/// which it leaves when disconnected.
/// </summary>
public class RoomConnection : MonoBehaviour
{
    /// <summary>The room joined through this connection; null when none is.</summary>
    public string roomName;

    public void DisconnectAll()
    {
        if (roomName != null && PhotonNetwork.InRoom && PhotonNetwork.CurrentRoom.Name == roomName) PhotonNetwork.LeaveRoom();
        roomName = null;
    }
}
