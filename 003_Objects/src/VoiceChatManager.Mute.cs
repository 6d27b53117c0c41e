using Utilities;

/// <summary>
/// The local player's voice mute and deafen: the state asked for ("upcoming") is applied at the
/// end of the frame, and the applied state is told to its listeners.
/// </summary>
public partial class VoiceChatManager
{
    public readonly CachedProperty<bool> CachedMuteButton = new CachedProperty<bool>();
    public readonly CachedProperty<bool> CachedDeafenButton = new CachedProperty<bool>();

    public bool UpcomingIsMuted;
    public bool UpcomingIsDeafen;

    /// <summary>The server blocks this player's voice: the mic stays muted.</summary>
    public bool UpcomingIsBlockedByServer;

    public bool IsMuted => CachedMuteButton.Value;
    public bool IsDeafen => CachedDeafenButton.Value;

    /// <summary>The mic button's press: mutes the mic, or unmutes it (and undeafens).</summary>
    public void ToggleMute()
    {
        if (!IsMuted)
        {
            UpcomingIsMuted = true;
        }
        else
        {
            UpcomingIsMuted = false;
            UpcomingIsDeafen = false;
        }
    }

    private void LateUpdate()
    {
        CachedMuteButton.Value = UpcomingIsMuted || UpcomingIsBlockedByServer;
        CachedDeafenButton.Value = UpcomingIsDeafen;
    }
}
