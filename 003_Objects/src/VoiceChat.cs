using UnityEngine;

/// <summary>Whether the player's game has voice chat, saved with the player's choices.</summary>
public class VoiceChat : Singleton<VoiceChat>
{
    private const string VoiceKey = "VoiceChat";

    public bool VoiceEnabled => PlayerPrefs.GetInt(VoiceKey, 1) == 1;

    public void UpdateVoice(bool enabled) => PlayerPrefs.SetInt(VoiceKey, enabled ? 1 : 0);
}
