using UnityEngine;

/// <summary>A sound AudioPlayer plays: where it sits and how far it carries.</summary>
public partial class AudioInstance
{
    public AudioSource Source { get; }

    public AudioInstance(AudioSource source) => Source = source;

    /// <summary>The sound follows the transform.</summary>
    public void SetParent(Transform parent)
    {
        if (Source != null)
            Source.transform.SetParent(parent, false);
    }

    /// <summary>The sound becomes positional: full volume within minDistance, fading out to maxDistance.</summary>
    public void SetRangeMode(float volume = 1f, float minDistance = 1f, float maxDistance = 500f)
    {
        if (Source == null)
            return;
        Source.spatialBlend = 1f;
        Source.rolloffMode = AudioRolloffMode.Linear;
        Source.volume = volume;
        Source.minDistance = minDistance;
        Source.maxDistance = maxDistance;
    }
}
