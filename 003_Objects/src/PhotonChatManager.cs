using System;

/// <summary>
/// The match's chat room: the room joined (null while none is), and the state messages sent to it.
/// </summary>
public class PhotonChatManager : Singleton<PhotonChatManager>
{
    public string CurrentChatRoom;

    /// <summary>Raised with each state message sent.</summary>
    public event Action<MatchState, string> StateMessageSent;

    public void SendStateMessage(MatchState state, string payload) => StateMessageSent?.Invoke(state, payload);
}
