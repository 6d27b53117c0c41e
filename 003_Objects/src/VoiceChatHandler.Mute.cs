/// <summary>The HUD's voice state: which voice button is active (0 the mic, 1 deafen).</summary>
public partial class VoiceChatHandler
{
    public int MuteState { get; set; }
}
