using System;
using UnityEngine;

/// <summary>
/// A task panel's set of sound clips. Each clip plays on its own AudioSource (added on first use), so a
/// looping clip and a short one can sound together; clips are named by index or by the clip's name.
/// </summary>
public class SfxGroup : MonoBehaviour
{
    public AudioClip[] clips = Array.Empty<AudioClip>();

    private AudioSource[] sources = Array.Empty<AudioSource>();
    private int lastPlayed;

    /// <summary>The source of the clip played last (the first clip's before any has played).</summary>
    public AudioSource source => Source(lastPlayed);

    private AudioSource Source(int index)
    {
        if (sources.Length < Mathf.Max(clips.Length, index + 1))
            Array.Resize(ref sources, Mathf.Max(clips.Length, index + 1));
        if (sources[index] == null)
        {
            sources[index] = gameObject.AddComponent<AudioSource>();
            sources[index].playOnAwake = false;
            sources[index].clip = index < clips.Length ? clips[index] : null;
        }
        return sources[index];
    }

    private int IndexOf(string clipName) => Array.FindIndex(clips, c => c != null && c.name == clipName);

    /// <summary>Plays clip <paramref name="index"/>; a clip already playing carries on unless restart is set.</summary>
    public void Play(int index, bool restart = true, bool loop = false)
    {
        if (index < 0 || index >= clips.Length) return;
        AudioSource s = Source(index);
        lastPlayed = index;
        if (!restart && s.isPlaying) return;
        s.loop = loop;
        s.Play();
    }

    /// <summary>Plays one of the clips, picked at random.</summary>
    public void Play() { if (clips.Length > 0) Play(UnityEngine.Random.Range(0, clips.Length)); }
    public void Play(string clipName) => Play(IndexOf(clipName));
    public void PlaySfx() => Play();
    public void PlaySfx(string clipName) => Play(clipName);
    public void PlaySound() => Play();
    public void PlaySound(int index) => Play(index);
    public void PlayRandom() => Play();
    public void PlayRandomSound() => Play();
    public void PlayRandomClip() => Play();
    public void PlayEffect() => Play();
    public void StartSound(int index) => Play(index, true, true);
    public void PlaySFX(Component caller) => Play();
    public void StartCraneMachineLoop() => StartSound(0);
    public void StopCraneMachineLoop() => Stop(0);

    /// <summary>Sets the clip that index plays (a label not found, -1, keeps it).</summary>
    public void SetEvent(int index, int clip) { if (clip >= 0 && clip < clips.Length) Source(index).clip = clips[clip]; }
    /// <summary>The sound-model parameter picks the clip the index plays, as SetEvent.</summary>
    public void SetFloat(int index, string parameter, float value) => SetEvent(index, (int)value);
    public void PlayClip(int clip) { if (clip >= 0 && clip < clips.Length) source.PlayOneShot(clips[clip]); }
    public AudioClip Get(SfxName name) => (int)name < clips.Length ? clips[(int)name] : null;
    public void PlayOneShot(SfxName name) { if (Get(name) != null) source.PlayOneShot(Get(name)); }

    public bool IsPlaying(int index) => index >= 0 && index < sources.Length && sources[index] != null && sources[index].isPlaying;
    public bool IsPlaying(string clipName) => IsPlaying(IndexOf(clipName));

    public void Stop(int index) { if (index >= 0 && index < sources.Length && sources[index] != null) sources[index].Stop(); }
    public void Stop(string clipName) => Stop(IndexOf(clipName));
    public void StopSound(int index) => Stop(index);

    /// <summary>Stops every clip.</summary>
    public void Stop() { for (int i = 0; i < sources.Length; i++) Stop(i); }
    public void StopSfx() => Stop();
    public void FullStop() => Stop();

    /// <summary>Pauses every clip; Play starts one again.</summary>
    public void Pause() { foreach (AudioSource s in sources) if (s != null) s.Pause(); }
}
