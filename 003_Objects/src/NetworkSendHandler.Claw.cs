using System;

public partial class NetworkSendHandler
{
    /// <summary>Shows the message in the world's message panel (the camera's world chat).</summary>
    public void CameraHandlerWorldChat(string message) => OpenWorldMessagePanel(message);

    /// <summary>Sends the claw machine's prize to the room's others: the prize, the Pecks left, the ticket and the collection.</summary>
    public void UpdateClawPrize(int prizeIndex, int pecks, string ticketName, string collectionName) =>
        NetMessage.OnMessage(new ClawPrizeUpdate { prizeIndex = prizeIndex, pecks = pecks, ticketName = ticketName, collectionName = collectionName });
}

/// <summary>A claw machine prize sent to the room.</summary>
[Serializable]
public class ClawPrizeUpdate
{
    public int prizeIndex;
    public int pecks;
    public string ticketName;
    public string collectionName;
}
