using UnityEngine;

/// <summary>
/// Plays sound effects on sources of their own: each play makes a short-lived object with an
/// AudioSource, gone once the clip has played.
/// </summary>
public static class AudioPlayer
{
    /// <summary>Plays the clip once, flat (2D) until its range is set, and answers the playing sound.</summary>
    public static AudioInstance PlaySFX(AudioClip clip)
    {
        var holder = new GameObject("SFX " + (clip != null ? clip.name : "none"));
        AudioSource source = holder.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = clip;
        source.Play();
        Object.Destroy(holder, clip != null ? clip.length : 0f);
        return new AudioInstance(source);
    }
}
