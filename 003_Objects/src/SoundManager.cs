using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Utilities;

/// <summary>
/// Plays the numbered and named clips, the music tracks and the UI sounds, and holds the mixer
/// whose groups and values the map's players are routed through.
/// </summary>
public partial class SoundManager : Singleton<SoundManager>
{
    public enum CardGameClipType
    {
        Hover
    }

    /// <summary>
    /// The clips, played by index or by name.
    /// </summary>
    public List<AudioClip> clips = new List<AudioClip>();
    public SerializableDictionary<ETrackType, AudioClip> tracks = new SerializableDictionary<ETrackType, AudioClip>();
    public UISoundBank uiBank;
    public AudioMixer mixer;
    public AudioMixerGroup localPlayerMix;
    public AudioMixerGroup reverbFilteredLocalPlayerNonLocalMix;

    private readonly Dictionary<object, AudioSource> sources = new Dictionary<object, AudioSource>();

    public new static SoundManager instance => Instance;
    public static SoundManager Ins => Instance;
    public static SoundManager Get => Instance;
    public static SoundManager GetInstance() => Instance;

    public static AudioMixerGroup LocalPlayerMix => Instance.localPlayerMix;
    public static AudioMixerGroup ReverbFilteredLocalPlayerNonLocalMix => Instance.reverbFilteredLocalPlayerNonLocalMix;

    public static float GetFloat(string name) => Instance.mixer != null && Instance.mixer.GetFloat(name, out float value) ? value : 0f;

    public static void SetValue(string name, float value)
    {
        if (Instance.mixer != null)
            Instance.mixer.SetFloat(name, value);
    }

    private AudioSource SourceFor(object key)
    {
        if (!sources.TryGetValue(key, out var source) || source == null)
            sources[key] = source = gameObject.AddComponent<AudioSource>();
        return source;
    }

    private AudioClip ClipAt(int index) => index >= 0 && index < clips.Count ? clips[index] : null;

    private AudioClip ClipNamed(string name) => clips.Find(c => c != null && c.name == name);

    /// <summary>
    /// Plays clip index on its own source, so StopSound(index) ends it.
    /// </summary>
    public void PlaySound(int index)
    {
        var source = SourceFor(index);
        source.clip = ClipAt(index);
        source.Play();
    }

    public void StopSound(int index) => SourceFor(index).Stop();

    public void PlaySound(string name) => SourceFor(string.Empty).PlayOneShot(ClipNamed(name));

    public static void PlaySound(AudioClip clip) => Instance.SourceFor(string.Empty).PlayOneShot(clip);

    public void PlayClip(int index) => SourceFor(string.Empty).PlayOneShot(ClipAt(index));

    public void PlaySoundEffect(int index) => PlayClip(index);

    public void PlaySoundEffect(string name) => PlaySound(name);

    public static void PlaySfx(ESoundSFX sfx) => AudioManager.PlayRoleSFX(sfx);

    public void PlaySFXOnAudioSource(AudioSource source, AudioClip clip) => source.PlayOneShot(clip);

    /// <summary>
    /// Plays the named clip from the object's own source; spatial makes it a 3D sound.
    /// </summary>
    public void PlaySoundOnObject(string name, GameObject target, bool spatial, float volume)
    {
        var source = target.GetComponent<AudioSource>() ?? target.AddComponent<AudioSource>();
        source.spatialBlend = spatial ? 1f : 0f;
        source.PlayOneShot(ClipNamed(name), volume);
    }

    /// <summary>
    /// With overlap the UI sound plays over the one sounding; without, it replaces it.
    /// </summary>
    public void PlayOneShot(ESoundUI sound, bool overlap)
    {
        if (uiBank == null || uiBank.sfxBank == null || !uiBank.sfxBank.TryGetValue(sound, out var entry) || entry.isNone || entry.clips == null || entry.clips.Length == 0)
            return;
        var source = SourceFor(sound);
        var clip = entry.clips[Random.Range(0, entry.clips.Length)];
        if (overlap)
        {
            source.PlayOneShot(clip, entry.volume);
            return;
        }
        source.clip = clip;
        source.volume = entry.volume;
        source.Play();
    }

    public void PlayTrack(ETrackType track)
    {
        var source = SourceFor(track);
        source.clip = tracks.TryGetValue(track, out var clip) ? clip : null;
        source.loop = true;
        source.Play();
    }

    public void StopTrack(ETrackType track) => SourceFor(track).Stop();

    public static void PauseSource(ESoundSource source) => Instance.SourceFor(source).Pause();

    public static void ResumeSource(ESoundSource source) => Instance.SourceFor(source).UnPause();
}
