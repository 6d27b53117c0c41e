using UnityEngine;

/// <summary>The map's gameplay sounds: the sound effects muted or not, and the boat's moving loop.</summary>
public class GamePlayAudioManager : MonoBehaviour
{
    public static GamePlayAudioManager Instance => StaticInstanceHandler<GamePlayAudioManager>.Instance;

    [SerializeField] private AudioClip boatMovingLoop;

    private AudioSource loopSource;

    /// <summary>Whether the sound effects are muted.</summary>
    public bool SFXMuted { get; private set; }

    private AudioSource LoopSource
    {
        get
        {
            if (loopSource == null)
            {
                loopSource = gameObject.AddComponent<AudioSource>();
                loopSource.loop = true;
                loopSource.playOnAwake = false;
            }
            return loopSource;
        }
    }

    /// <summary>Mutes (or unmutes) the sound effects.</summary>
    public void SetSFXMute(bool mute)
    {
        SFXMuted = mute;
        AudioManager audio = AudioManager.Singleton;
        if (audio != null)
            audio.Source.mute = mute;
    }

    /// <summary>The boat's moving sound plays, looping.</summary>
    public void PlayLoopBoatMoving()
    {
        AudioSource source = LoopSource;
        source.clip = boatMovingLoop;
        if (!source.isPlaying)
            source.Play();
    }

    public void SetLoopBoatMovingMute(bool mute) => LoopSource.mute = mute;
}
