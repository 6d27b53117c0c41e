using UnityEngine;

/// <summary>
/// A one-off sound at a place: a helper object under the parent plays the clip once and goes away
/// when it has played.
/// </summary>
public class AudioHelper : MonoBehaviour
{
    /// <summary>Plays the clip once from a helper under the parent; the helper is destroyed after the clip.</summary>
    public static AudioHelper CreateAudioHelper(AudioClip clip, Transform parent)
    {
        if (clip == null) return null;

        var holder = new GameObject("AudioHelper " + clip.name);
        holder.transform.SetParent(parent, false);
        AudioHelper helper = holder.AddComponent<AudioHelper>();
        AudioSource source = holder.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = clip;
        source.Play();
        Destroy(holder, clip.length);
        return helper;
    }
}
