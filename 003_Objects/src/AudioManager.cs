/*
 * Central sound player that reuses one AudioSource per key, creating each on first lookup through
 * GetAudioSource. Most name-based plays find a clip in the clips list and send it through
 * PlayInDevice to the source keyed by that name, so replaying a key restarts that source.
 * Bank-based sounds go through PlayFromBank, which picks a random clip from a bank entry and plays
 * it on either a given source or an idle pooled one. Music has its own single source, created when
 * first needed, and the static helpers reach all of these through Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound player: one AudioSource per named sound (a task's device, a loop), the
/// effect and music sources, and the sound banks that map effect and UI sound ids to clips.
/// </summary>
public partial class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// The UI clicks; each plays the clip of its name.
    /// </summary>
    public enum AudioClipType
    {
        Menu_NormalButton
    }

    /// <summary>
    /// The background musics; each plays the clip of its name.
    /// </summary>
    public enum EBGM
    {
        ArcadeSurvival_InGame
    }

    /// <summary>
    /// BankSound reads this bank; when it is null or lacks the id, Play, Play3DSfx and the global
    /// sounds play nothing.
    /// </summary>
    public GenericSoundBank sfxBank;
    public UISoundBank uiBank;
    /// <summary>
    /// The clips that can be played by name.
    /// </summary>
    public List<AudioClip> clips = new List<AudioClip>();
    public AudioSource sfxSource;
    public AudioSource musicSource;
    public List<Coroutine> fadeOutCoroutines = new List<Coroutine>();

    /// <summary>
    /// Applied to musicSource on every PlayMusic call, so a change here takes effect on the next
    /// track.
    /// </summary>
    public static float defaultMusicVolume = 1f;

    /// <summary>
    /// Keyed sources added on the manager's object; entries whose component was destroyed are
    /// replaced by GetAudioSource on their next lookup.
    /// </summary>
    private readonly Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Grows by one whenever every pooled source is busy; nothing shown removes entries.
    /// </summary>
    private readonly List<AudioSource> pool = new List<AudioSource>();
    /// <summary>
    /// Remembered by PlayAlert so LongAlert can replay and loop the same source.
    /// </summary>
    private AudioSource alertSource;

    public new static AudioManager instance => Instance;
    public static AudioManager Get() => Instance;
    public static AudioManager GetInstance() => Instance;
    public static bool Exists() => Singleton<AudioManager>.instance != null;

    /// <summary>
    /// Adds and stores a source when sfxSource is unset or destroyed.
    /// </summary>
    public AudioSource Source => sfxSource != null ? sfxSource : (sfxSource = gameObject.AddComponent<AudioSource>());

    /// <summary>
    /// Linear search where the first clip with a matching name wins; it returns null when none
    /// matches.
    /// </summary>
    public AudioClip GetSfx(string name) => clips.Find(c => c != null && c.name == name);

    public static AudioSource GetAudioSource(string key)
    {
        // The null test also catches a destroyed component, since Unity's equality treats
        // destroyed objects as null.
        if (!Instance.sources.TryGetValue(key, out var source) || source == null)
            Instance.sources[key] = source = Instance.gameObject.AddComponent<AudioSource>();
        return source;
    }

    /// <summary>
    /// Plays the clip on the source kept for key; answers the clip's length.
    /// </summary>
    public float PlayInDevice(string key, AudioClip clip)
    {
        // A missing clip returns 0 before a source for the key is created.
        if (clip == null)
            return 0f;
        var source = GetAudioSource(key);
        // Replaces whatever this key's source held, and Play starts the new clip from its
        // beginning.
        source.clip = clip;
        source.Play();
        return clip.length;
    }

    /// <summary>
    /// The name is both clip lookup and source key; for example, Play("Monster") plays the clip
    /// named Monster on the source keyed "Monster".
    /// </summary>
    public float Play(string name) => PlayInDevice(name, GetSfx(name));

    /// <summary>
    /// Keyed by clip name, so clips sharing a name share one source and cut each other off.
    /// </summary>
    public float Play(AudioClip clip) => clip == null ? 0f : PlayInDevice(clip.name, clip);

    public float Play(ESoundSFX sfx) => PlayFromBank(BankSound(sfx));

    public static void PlayRoleSFX(ESoundSFX sfx) => Instance.Play(sfx);

    public static void OnPlayOneShot(Object sender, AudioClipType type) => Instance.Play(type.ToString());

    public void PlayUISFX(ESoundUI sound)
    {
        if (uiBank != null && uiBank.sfxBank != null && uiBank.sfxBank.TryGetValue(sound, out var entry))
            PlayFromBank(entry);
    }

    private float PlayFromBank(GenericSoundBank.Sound sound, AudioSource source = null, bool loop = false)
    {
        if (sound == null || sound.isNone || sound.clips == null || sound.clips.Length == 0)
            return 0f;
        // The integer Range excludes its upper bound, so with 3 clips the index is 0, 1 or 2.
        var clip = sound.clips[Random.Range(0, sound.clips.Length)];
        // A pooled source is used only when the caller passes none.
        source ??= GetPooledObject();
        source.pitch = sound.pitch != null ? sound.pitch.Value : 1f;
        // Looping takes over the source's clip; the one-shot branch layers over it instead, so
        // several calls can overlap on one source.
        if (loop)
        {
            source.clip = clip;
            source.volume = sound.volume;
            source.loop = true;
            source.Play();
        }
        else
            source.PlayOneShot(clip, sound.volume);
        // A null entry in the bank's clips reports length 0.
        return clip != null ? clip.length : 0f;
    }

    private GenericSoundBank.Sound BankSound(ESoundSFX sfx) => sfxBank != null && sfxBank.genericSfxs != null && sfxBank.genericSfxs.TryGetValue(sfx, out var sound) ? sound : null;

    /// <summary>
    /// A sound every player hears alike; Replace stops the global sound sounding first.
    /// </summary>
    public static void PlayGlobalSound(ESoundSFX sfx, ESoundSource? mode = null)
    {
        var source = GetAudioSource(nameof(PlayGlobalSound));
        // Without Replace, the new sound plays over whatever the global source is sounding.
        if (mode == ESoundSource.Replace)
            source.Stop();
        Instance.PlayFromBank(Instance.BankSound(sfx), source);
    }

    /// <summary>
    /// Uses its own keyed source, so StopGlobalSoundLoop stops only this loop.
    /// </summary>
    public static void PlayGlobalSoundLoop(ESoundSFX sfx) => Instance.PlayFromBank(Instance.BankSound(sfx), GetAudioSource(nameof(PlayGlobalSoundLoop)), true);

    public static void StopGlobalSoundLoop() => GetAudioSource(nameof(PlayGlobalSoundLoop)).Stop();

    public static void PlayMusic(EMusics music) => Instance.PlayMusic(music.ToString());

    public void ForcePlayBGM(EBGM bgm) => PlayMusic(bgm.ToString());

    /// <summary>
    /// The effect sounds from the point given.
    /// </summary>
    public void Play3DSfx(ESoundSFX sfx, Vector3 position)
    {
        var sound = BankSound(sfx);
        if (sound != null && !sound.isNone && sound.clips != null && sound.clips.Length > 0)
            AudioSource.PlayClipAtPoint(sound.clips[Random.Range(0, sound.clips.Length)], position, sound.volume);
    }

    public static void PlayOneShot(EAudioClip clip) => Instance.Play(clip.ToString());

    public void PlaySFX(ESoundSFXType sfx) => Play(sfx.ToString());

    public void PlaySound(string name) => Play(name);

    public void PlaySound(int index)
    {
        // Indices outside the list are ignored.
        if (index >= 0 && index < clips.Count)
            Play(clips[index]);
    }

    public static void PlaySound(AudioClip clip) => Instance.Play(clip);

    public static void PlayOneShotSound(AudioClip clip) => Instance.Play(clip);

    public static void StopSound(AudioClip clip)
    {
        if (clip != null)
            Instance.StopPlaying(clip.name);
    }

    public static void PlaySFX(AudioClip clip, float volume, float pitch)
    {
        var source = Instance.GetPooledObject();
        // The pitch stays on the pooled source until its next user sets one; PlayFromBank and this
        // method both set it before playing.
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Plays the clip on the effect source for duration seconds; with follow, from a source on
    /// the target, so the sound moves with it.
    /// </summary>
    public void PlaySFX(AudioClip clip, float duration, float volume, bool loop, bool follow = false, Transform target = null)
    {
        var source = Source;
        // A source added to the target stays there, keeping the clip, volume and loop set here.
        if (follow && target != null)
            source = target.GetComponent<AudioSource>() ?? target.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
        // With loop on, this timed stop is what ends the sound.
        StartCoroutine(StopAfter(source, clip, duration));
    }

    private IEnumerator StopAfter(AudioSource source, AudioClip clip, float duration)
    {
        yield return new WaitForSeconds(duration);
        // Stops only if the source still holds this clip, so a later PlaySFX with another clip is
        // not cut short.
        if (source != null && source.clip == clip)
            source.Stop();
    }

    public void StopSFX() => Source.Stop();

    public AudioSource GetSFXSourceIfPlaying(string name) => sources.TryGetValue(name, out var source) && source != null && source.isPlaying ? source : null;

    public void Stop(string name) => StopPlaying(name);

    public void StopPlaying(string name)
    {
        if (sources.TryGetValue(name, out var source) && source != null)
            source.Stop();
    }

    public IEnumerator FadeOutSFX(string name, float duration)
    {
        // Ends at once unless the keyed source is playing.
        var source = GetSFXSourceIfPlaying(name);
        if (source == null)
            yield break;
        float start = source.volume;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(start, 0f, t / duration);
            yield return null;
        }
        source.Stop();
        // Volume is restored after stopping so the key's next play is not silent; a duration of 0
        // skips the loop and stops at once.
        source.volume = start;
    }

    /// <summary>
    /// A source that plays nothing now, made when every pooled one is busy.
    /// </summary>
    public AudioSource GetPooledObject()
    {
        // The first idle source is reused; if two exist and both are playing, a third is added and
        // returned.
        var source = pool.Find(s => s != null && !s.isPlaying);
        if (source == null)
            pool.Add(source = gameObject.AddComponent<AudioSource>());
        return source;
    }

    public void PlayAlert(string key, AudioClip clip)
    {
        PlayInDevice(key, clip);
        alertSource = GetAudioSource(key);
    }

    /// <summary>
    /// Keeps the last alert sounding until it is stopped.
    /// </summary>
    public void LongAlert()
    {
        if (alertSource == null || alertSource.clip == null)
            return;
        // Restarts the alert from its beginning and repeats it until something stops that key's
        // source.
        alertSource.loop = true;
        alertSource.Play();
    }

    public void PlayMusic(string name)
    {
        if (musicSource == null)
            musicSource = gameObject.AddComponent<AudioSource>();
        // An unknown name leaves musicSource without a clip, and the check below keeps it from
        // starting.
        musicSource.clip = GetSfx(name);
        musicSource.loop = true;
        musicSource.volume = defaultMusicVolume;
        if (musicSource.clip != null)
            musicSource.Play();
    }

    public void StopMusic()
    {
        if (musicSource != null)
            musicSource.Stop();
    }
}
