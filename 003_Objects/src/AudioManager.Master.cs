using UnityEngine;

public partial class AudioManager
{
    /// <summary>Mutes every sound (the listener's volume to nothing) or brings it back.</summary>
    public static void SetMasterMute(bool mute) => AudioListener.volume = mute ? 0f : 1f;
}
