using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>Plays a sound group's sounds with a little variation, so repeats don't sound the same.</summary>
public interface ISfxHandler
{
    /// <summary>How far the pitch strays either way from 1.</summary>
    const float PITCH_VARIATION = 0.1f;

    /// <summary>Plays the group's sound at the index once, its pitch varied a little (on the group's first source, else as a plain effect).</summary>
    static void StaticVariation(FastSFXGroup group, int index)
    {
        if (group == null) return;
        FastSFXGroup.FastSFX[] sounds = group.sounds;
        if (index < 0 || index >= sounds.Length || sounds[index].clip == null) return;

        AudioClip clip = sounds[index].clip;
        float pitch = 1f + Random.Range(-PITCH_VARIATION, PITCH_VARIATION);
        AudioSource source = group.audioSources.Length > 0 ? group.audioSources[0] : null;
        if (source != null)
        {
            source.pitch = pitch;
            source.PlayOneShot(clip);
        }
        else
        {
            AudioManager.PlaySFX(clip, 1f, pitch);
        }
    }
}
