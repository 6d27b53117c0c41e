using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>The name of the task the panel works on, as the errands know it.</summary>
    [SerializeField]
    protected string taskName;

    /// <summary>Plays the clip once on the panel's own source at the volume given; hands back that source.</summary>
    protected AudioSource PlaySFX(AudioClip clip, float volume = 1f)
    {
        AudioSource source = audioSource != null ? audioSource : audioSource = gameObject.AddComponent<AudioSource>();
        source.PlayOneShot(clip, volume);
        return source;
    }

    /// <summary>Plays one of the group's clips from first to first + count - 1, picked at random.</summary>
    protected void PlayRandomSound(SfxGroup sfx, int first, int count)
    {
        if (sfx != null && count > 0)
            sfx.Play(first + Random.Range(0, count));
    }
}
