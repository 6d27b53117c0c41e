using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sounds looping in their own channel, and one-shot sounds played at a place.
/// </summary>
public partial class AudioManager
{
    /// <summary>
    /// The loop channels: each loops one sound.
    /// </summary>
    public enum CustomLoopAudio
    {
        RevolutionFire,
        RevolutionFire2,
        RevolutionFire3,
        RevolutionFire4
    }

    /// <summary>Loops the sound in the channel (from startTimeSeconds into it), its pitch varied at random by up to pitchVariation.</summary>
    public void PlayLoopSound(Sound sound, CustomLoopAudio channel, float pitchVariation = 0f, float startTimeSeconds = 0f)
    {
        AudioSource source = GetAudioSource(channel.ToString());
        source.clip = GetSfx(sound.ToString());
        if (source.clip == null)
            return;
        source.loop = true;
        source.pitch = 1f + Random.Range(-pitchVariation, pitchVariation);
        source.time = startTimeSeconds % Mathf.Max(source.clip.length, 0.0001f);
        source.Play();
    }

    /// <summary>Stops the channel's loop.</summary>
    public void StopLoopSound(CustomLoopAudio channel, float pitchVariation = 0f)
    {
        AudioSource source = GetAudioSource(channel.ToString());
        source.Stop();
        source.pitch = 1f + Random.Range(-pitchVariation, pitchVariation);
    }

    /// <summary>Plays the sound once at the place (or as a plain effect when not positional).</summary>
    public void PlayOneShotFromList(Sound sound, Vector3 position, bool positional)
    {
        AudioClip clip = GetSfx(sound.ToString());
        if (clip != null && positional)
            AudioSource.PlayClipAtPoint(clip, position);
        else
            PlayInDevice(sound.ToString(), clip);
    }
}
