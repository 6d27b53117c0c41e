using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// Playing the group's clips: each play gets its own short-lived audio source, so sounds overlap,
/// and Clear stops every one still playing.
/// </summary>
public partial class FastSFXGroup
{
    private readonly List<AudioSource> playing = new();

    /// <summary>The group's sounds by key.</summary>
    public IReadOnlyDictionary<string, FastSFX> KeysToFastSFX => pairs.ToDictionary(_pair => _pair.Key, _pair => new FastSFX(this, _pair.Key, _pair.Value));

    public void PlayFastSFX(string ID) => PlaySoundLocal(ID, 1f);

    public void PlaySoundLocal(string ID, float volume)
    {
        if (pairs.TryGetValue(ID, out AudioClip clip))
            Play(ID, clip, volume);
    }

    /// <summary>One of the paint sounds (keys holding "Paint"), picked at random.</summary>
    public void PlayRandomPaint()
    {
        string[] paints = pairs.Keys.Where(_key => _key.Contains("Paint")).ToArray();
        if (paints.Length > 0)
            PlayFastSFX(paints[Random.Range(0, paints.Length)]);
    }

    /// <summary>Stops every sound of the group still playing.</summary>
    public void Clear()
    {
        foreach (AudioSource source in playing)
        {
            if (source == null) continue;
            source.Stop();
            Object.Destroy(source.gameObject);
        }
        playing.Clear();
    }

    private AudioSource Play(string ID, AudioClip clip, float volume)
    {
        playing.RemoveAll(_source => _source == null || !_source.isPlaying);
        AudioSource source = new GameObject("FastSFX " + ID).AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        playing.Add(source);
        Object.Destroy(source.gameObject, clip != null ? clip.length : 0f);
        return source;
    }

    /// <summary>One sound of the group.</summary>
    public class FastSFX
    {
        private readonly FastSFXGroup group;
        private readonly string id;
        public readonly AudioClip clip;

        /// <summary>The sound's key in its group.</summary>
        public string sfxName => id;

        public FastSFX(FastSFXGroup _group, string _id, AudioClip _clip)
        {
            group = _group;
            id = _id;
            clip = _clip;
        }

        /// <summary>A new play of the sound, not started yet.</summary>
        public FastSFXInstance FetchNewInstance() => new FastSFXInstance(group, id, clip);
    }

    /// <summary>One play of a sound.</summary>
    public class FastSFXInstance
    {
        private readonly FastSFXGroup group;
        private readonly string id;
        private readonly AudioClip clip;

        public FastSFXInstance(FastSFXGroup _group, string _id, AudioClip _clip)
        {
            group = _group;
            id = _id;
            clip = _clip;
        }

        /// <summary>Plays the sound once; its source goes away when the clip ends.</summary>
        public void FireAndForget() => group.Play(id, clip, 1f);
    }
}
