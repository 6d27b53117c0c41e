using Handlers.CommonHandlers;

public partial class PhotonNetworkController
{
    /// <summary>Joins the room's voice channel.</summary>
    public void JoinVivoxChannel() => MicController.Instance.JoinVoiceChannel();
}
