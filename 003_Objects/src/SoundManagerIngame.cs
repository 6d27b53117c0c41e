using UnityEngine;

/// <summary>The match's sounds: its ambience and one-shot effects.</summary>
public class SoundManagerIngame : Singleton<SoundManagerIngame>
{
    [SerializeField] private AudioSource ambienceSource;
    [SerializeField] private AudioSource sfxSource;

    public static SoundManagerIngame Get() => Instance;

    /// <summary>Stops the ambience.</summary>
    public void StopAmbience()
    {
        if (ambienceSource != null)
            ambienceSource.Stop();
    }

    /// <summary>Plays one of the clips, picked at random.</summary>
    public void PlayRandomSFX(AudioClip[] clips)
    {
        if (clips == null || clips.Length == 0)
            return;

        if (sfxSource == null)
            sfxSource = gameObject.AddComponent<AudioSource>();

        sfxSource.PlayOneShot(clips[Random.Range(0, clips.Length)]);
    }
}
