using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The game's audio mixer levels: the player's master volume and the voice chat's level.
    /// </summary>
    public class AudioMixerManager : Singleton<AudioMixerManager>
    {
        /// <summary>The voice chat's level (0 to 100).</summary>
        public int VoiceAudioLevel { get; private set; } = 100;

        /// <summary>The player's master volume (0 to 100) from the prefs.</summary>
        public int GetUserMasterVol() => PlayerPrefs.GetInt(ClientSettings.MASTER_VOLUME_KEY, 100);

        /// <summary>Sets the voice chat's level on the master mixer (as decibels) and keeps it.</summary>
        public void SetVoiceAudioLevel(int level)
        {
            VoiceAudioLevel = Mathf.Clamp(level, 0, 100);
            if (MasterAudioMixer.Mixer != null)
                MasterAudioMixer.Mixer.SetFloat("VoiceVolume", Mathf.Log10(Mathf.Max(VoiceAudioLevel, 0.0001f) / 100f) * 20f);
        }
    }

    /// <summary>The Opus decoder of a remote player's voice: the volume the local player set for them.</summary>
    public class OpusModule : MonoBehaviour
    {
        /// <summary>The player's voice volume set by the local player (0 when none is set).</summary>
        public float remotePlayerVolOverride;
    }

    /// <summary>Takes the selection off the mobile controls' button pressed.</summary>
    public class DeselectMobileButton : MonoBehaviour
    {
        private static DeselectMobileButton cached;

        public static DeselectMobileButton instance =>
            cached != null ? cached : cached = FindObjectOfType<DeselectMobileButton>() ?? new GameObject(nameof(DeselectMobileButton)).AddComponent<DeselectMobileButton>();

        public void Deselect()
        {
            if (UnityEngine.EventSystems.EventSystem.current != null)
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
