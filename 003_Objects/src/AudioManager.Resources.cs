using System.Collections;
using UnityEngine;

/// <summary>
/// Clips played straight from the Resources folder, by their path.
/// </summary>
public partial class AudioManager
{
    /// <summary>Loads the clip at the Resources path (null when there is none).</summary>
    public void UnloadClip(string resourcesPath, out AudioClip clip) => clip = Resources.Load<AudioClip>(resourcesPath);

    /// <summary>Plays the clip at the Resources path where the transform is.</summary>
    public void PlayClipAtTransformFromResources(string resourcesPath, Transform at)
    {
        var clip = Resources.Load<AudioClip>(resourcesPath);
        if (clip != null && at != null)
            AudioSource.PlayClipAtPoint(clip, at.position);
    }

    /// <summary>Plays the clip at the Resources path after the delay, on its own source (keyed by the path).</summary>
    public IEnumerator PlayDelayedClipFromResourcesCoroutine(string resourcesPath, float delay)
    {
        yield return new WaitForSeconds(delay);
        var clip = Resources.Load<AudioClip>(resourcesPath);
        if (clip != null)
            PlayInDevice(resourcesPath, clip);
    }

    /// <summary>Fades the source playing the Resources path down to silence over the time, then stops it.</summary>
    public IEnumerator FadeGlobalClipVolumeDown(string resourcesPath, bool showLogs = false, float time = 1f)
    {
        var source = GetAudioSource(resourcesPath);
        float start = source.volume;
        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(start, 0f, elapsed / time);
            yield return null;
        }
        source.volume = 0f;
        source.Stop();
        if (showLogs)
            Debug.Log($"[AudioManager] Faded out {resourcesPath} over {time}s");
    }

    /// <summary>
    /// Plays the named ambient sound on a source of the object and raises its volume by the rate
    /// each second up to the maximum (looping when asked).
    /// </summary>
    public IEnumerator SimulateIncreasingFadeInAmbientSound(bool loop, GameObject owner, string soundName, float maxVolume, float rate)
    {
        var clip = GetSfx(soundName);
        if (clip == null || owner == null)
            yield break;
        var source = owner.GetComponent<AudioSource>() ?? owner.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.volume = 0f;
        source.Play();
        while (source != null && source.volume < maxVolume)
        {
            source.volume = Mathf.Min(maxVolume, source.volume + rate * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>Lowers the object's ambient sound by the rate each second, then stops it.</summary>
    public IEnumerator SimulateDecreasingFadeOutAmbientSound(bool stop, GameObject owner, string soundName, float rate)
    {
        var source = owner != null ? owner.GetComponent<AudioSource>() : null;
        if (source == null || source.clip == null || source.clip.name != soundName)
            yield break;
        while (source != null && source.volume > 0f)
        {
            source.volume = Mathf.Max(0f, source.volume - rate * Time.deltaTime);
            yield return null;
        }
        if (stop && source != null)
            source.Stop();
    }
}
