using System;
using UnityEngine;

/// <summary>
/// A set of clips to play one of, at a volume.
/// </summary>
[Serializable]
public class AudioContainer
{
    public AudioClip[] clips = new AudioClip[0];
    public float volume = 1f;

    /// <summary>One of the clips, at random; null when there are none.</summary>
    public AudioClip Pick() => clips.Length == 0 ? null : clips[UnityEngine.Random.Range(0, clips.Length)];
}

public partial class AudioManager
{
    /// <summary>Plays one of the container's clips.</summary>
    public void PlayAudioFromContainer(AudioContainer container) => Play(container?.Pick());
}
