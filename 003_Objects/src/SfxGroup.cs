using UnityEngine;

/// <summary>
/// A task panel's sound effects: its clips, played by name or index through one audio source.
/// </summary>
public class SfxGroup : MonoBehaviour
{
    public AudioClip[] clips;
    public AudioSource source;

    /// <summary>Plays the clip with the given name, or the first clip when no name is given.</summary>
    public void PlaySfx(string clipName = null)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clipName == null || clips[i].name == clipName)
            {
                source.PlayOneShot(clips[i]);
                return;
            }
        }
        Debug.LogWarning("SfxGroup: no clip named " + clipName);
    }

    /// <summary>Plays the source's own clip from the start.</summary>
    public void Play()
    {
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }
}
