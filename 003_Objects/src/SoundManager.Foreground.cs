using UnityEngine;

/// <summary>
/// Sounds played in front of a panel: a source made under the panel's parent, a one-shot that
/// goes away when done, or a loop that lasts as long as the parent.
/// </summary>
public partial class SoundManager
{
    /// <summary>Plays the clip once from a new source under the parent; the source goes when the clip ends.</summary>
    public static AudioSource SpawnForegroundSound(Transform parent, AudioClip clip)
    {
        if (clip == null) return null;
        AudioSource source = NewForegroundSource(parent, clip.name);
        source.PlayOneShot(clip);
        Destroy(source.gameObject, clip.length);
        return source;
    }

    /// <summary>Loops the described sound from a new source under the parent.</summary>
    public static AudioSource SpawnForegroundLoopingSound(Transform parent, FaceAction.SoundDescriptor sound)
    {
        AudioSource source = NewForegroundSource(parent, sound.Name);
        source.clip = sound.Clip;
        source.loop = true;
        source.volume = sound.Volume;
        source.Play();
        return source;
    }

    private static AudioSource NewForegroundSource(Transform parent, string name)
    {
        GameObject holder = new GameObject("ForegroundSound " + name);
        holder.transform.SetParent(parent, false);
        return holder.AddComponent<AudioSource>();
    }
}
