using Photon.Pun;

/// <summary>Joins the public room a streamer's message names.</summary>
public static class SendStreamerMessage
{
    public static void SendJoinPublicMessage(string roomName)
    {
        if (!string.IsNullOrEmpty(roomName)) PhotonNetworkController.Instance.JoinPublicGame(roomName);
    }
}
