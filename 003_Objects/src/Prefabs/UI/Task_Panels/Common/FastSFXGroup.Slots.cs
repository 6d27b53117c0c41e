using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The group's clips by position (in the order they were listed), played on an audio source the
/// caller gives.
/// </summary>
public partial class FastSFXGroup
{
    private AudioClip ClipAt(int index) => index >= 0 && index < pairs.Count ? pairs.Values.ElementAt(index) : null;

    /// <summary>Plays the clip at index on the source, looping when asked.</summary>
    public void PlaySFXLooped(AudioSource source, int index, bool loop)
    {
        if (source == null) return;
        source.clip = ClipAt(index);
        source.loop = loop;
        source.Play();
    }

    /// <summary>Stops the source if it is playing the clip at index.</summary>
    public void StopSFXLooped(AudioSource source, int index)
    {
        if (source == null || source.clip != ClipAt(index)) return;
        source.Stop();
        source.loop = false;
    }

    /// <summary>Plays once, on the source, one of the clips from index onwards, picked at random.</summary>
    public void PlaySFXRandom(AudioSource source, int fromIndex)
    {
        if (source == null || fromIndex >= pairs.Count) return;
        AudioClip clip = ClipAt(Random.Range(Mathf.Max(fromIndex, 0), pairs.Count));
        if (clip != null) source.PlayOneShot(clip);
    }
}
