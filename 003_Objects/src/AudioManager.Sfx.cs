using UnityEngine;

public partial class AudioManager
{
    /// <summary>The audio manager when one exists, else null (it is not made here).</summary>
    public static AudioManager Singleton => HasInstance ? Instance : null;

    /// <summary>Plays the clip once at the pitch.</summary>
    public void PlaySfx(AudioTypes type, float pitch, AudioClip clip) => PlaySFX(clip, 1f, pitch);
}
