using UnityEngine;

/// <summary>Plays a clip as a sound effect straight from the clip.</summary>
public static class AudioClipExtensions
{
    /// <summary>Plays the clip once as a sound effect (at the volume and pitch given); a missing clip plays nothing.</summary>
    public static void PlaySfx(this AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        if (clip != null)
            AudioManager.PlaySFX(clip, volume, pitch);
    }
}
