using UnityEngine;

/// <summary>The game's sound cues by number, played from one source.</summary>
public class SoundCueData : Singleton<SoundCueData>
{
    [SerializeField] private AudioClip[] cues = new AudioClip[0];
    [SerializeField] private AudioSource source;

    /// <summary>Plays the cue of that number, looping when asked.</summary>
    public void Play(int cue, bool loop)
    {
        if (cue < 0 || cue >= cues.Length || cues[cue] == null) return;
        AudioSource player = source != null ? source : source = gameObject.AddComponent<AudioSource>();
        player.loop = loop;
        player.clip = cues[cue];
        player.Play();
    }
}
