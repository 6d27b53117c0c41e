using UnityEngine;

/// <summary>
/// Sound events played by path ("event:/name"): each plays the clip named after the path's last
/// part, once, or as a lasting instance on the sources of its ids.
/// </summary>
public partial class AudioManager
{
    public enum AudioUIDValue
    {
        HNS_SENSOR,
        HNS_PICK_POCKED,
        HNS_MOVESPEED_SABOTAGE_TRIGGERED
    }

    /// <summary>The prefix of the keys of the sources an id's instances play on ("prefix-id").</summary>
    public const string AUDIO_SOURCES_PATH_UID_PREFIXX_1 = "audio-uid";

    private static string EventClipName(string eventPath) => eventPath.Substring(eventPath.LastIndexOf('/') + 1);

    private static string EventSourceKey(AudioUIDValue id) => AUDIO_SOURCES_PATH_UID_PREFIXX_1 + "-" + id;

    /// <summary>Plays the event's clip once.</summary>
    public void PlayOneShot(string eventPath) => Play(EventClipName(eventPath));

    /// <summary>Plays the event's clip once on the source of each id.</summary>
    public void PlayOneShot(AudioUIDValue[] ids, string eventPath)
    {
        AudioClip clip = GetSfx(EventClipName(eventPath));
        foreach (AudioUIDValue id in ids)
            PlayInDevice(EventSourceKey(id), clip);
    }

    /// <summary>Plays the event as a lasting (looping) instance on each id's source, at the parameter's value as volume.</summary>
    public void AddAudioInstanceEvent(AudioUIDValue[] ids, string eventPath, FMODPar parameter)
    {
        AudioClip clip = GetSfx(EventClipName(eventPath));
        if (clip == null)
            return;
        foreach (AudioUIDValue id in ids)
        {
            AudioSource source = GetAudioSource(EventSourceKey(id));
            if (source.clip != clip || !source.isPlaying)
            {
                source.clip = clip;
                source.loop = true;
                source.Play();
            }
            source.volume = parameter != null ? parameter.Value : 1f;
        }
    }

    /// <summary>Stops the instance playing on the source of the key.</summary>
    public void StopAllFromAudioEventInstance(string sourceKey) => GetAudioSource(sourceKey).Stop();
}
