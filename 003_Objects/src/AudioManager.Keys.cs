using System.Collections;
using UnityEngine;

public partial class AudioManager
{
    /// <summary>Plays the key's sound after the delay (seconds), from the object's place.</summary>
    public void PlayAudio(AudioKeys key, float delay, Transform at) => StartCoroutine(PlayAfter(key.ToString(), delay, at));

    private IEnumerator PlayAfter(string name, float delay, Transform at)
    {
        yield return new WaitForSeconds(delay);
        AudioClip clip = GetSfx(name);
        if (at != null && clip != null)
            AudioSource.PlayClipAtPoint(clip, at.position);
        else
            PlayInDevice(name, clip);
    }
}
