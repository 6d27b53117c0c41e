/*
 * Plays one-shot and looping sounds from GenericSoundBank.Sound entries on the owning GameObject,
 * and throttles repeats of the same clip. One-shots pick a clip and register a ClipCache entry
 * keyed by the TClipType category and clip. They then take a source from the sound, apply pitch
 * and the saved game-volume setting, and play. A coroutine checks the shared cache every frame,
 * drops expired entries and ends when the list is empty, so a category and clip pair cannot
 * restart while an earlier play is still cached. Loop methods instead configure one persistent
 * AudioSource, clipAudioSource by default, and Awake must run before any play call because it
 * creates the cache list.
 */
using Handlers.GameHandlers;
using Managers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class BaseSoundHandler<TClipType> : MonoBehaviour
{
    /// <summary>
    /// Source used by the loop methods. It may be left empty in the Inspector, in which case Awake
    /// takes the AudioSource on this GameObject, and Internal_AddSoundToCache can swap it for a new
    /// component.
    /// </summary>
    [Separator("Base Handler", true)]
    [SerializeField]
    protected AudioSource clipAudioSource;

    /// <summary>
    /// Handle of the running pruning coroutine, or null when none runs; a new one starts only while
    /// this is null, so at most one pruner runs at a time.
    /// </summary>
    private Coroutine soundsSFXCacheCoroutine;
    /// <summary>
    /// Entries for sounds that recently started or are waiting on a delay; a category and clip pair
    /// found here blocks another play of that pair.
    /// </summary>
    private List<ClipCache> soundsCache;

    protected virtual void Awake()
    {
        if (clipAudioSource == null)
        {
            clipAudioSource = GetComponent<AudioSource>();
        }

        // Spread 0 keeps the source a point emitter for panning, and Doppler level 0 stops motion
        // from shifting its pitch.
        clipAudioSource.spread = 0;
        clipAudioSource.dopplerLevel = 0;

        soundsCache = new List<ClipCache>();
    }

    protected virtual void OnDestroy()
    {
        soundsCache.Clear();

        Destroy(clipAudioSource);
        Destroy(this);
    }

    /// <summary>
    /// _delay only lengthens the cache entry here; playback starts at once. Nothing plays when the
    /// sound has no clips or the cache refuses the pair.
    /// </summary>
    protected void Internal_PlaySound(TClipType _soundType, GenericSoundBank.Sound _sound, float _delay = 0, float _volumeScale = 1, int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
    {
        if (_sound.clips.Length == 0)
        {
            return;
        }

        int clipIndex = -1;
        // With one clip the index stays -1 and clips[0] is used. With two or more a random index
        // is drawn, and a roll equal to _forcedIndex steps to the next index with wrap-around:
        // with 3 clips and _forcedIndex 2, a roll of 2 becomes (2+1)%3 = 0.
        if (_sound.clips.Length >= 2)
        {
            clipIndex = Mathf.Clamp(UnityEngine.Random.Range(0, _sound.clips.Length), 0, _sound.clips.Length - 1);

            if (clipIndex == _forcedIndex)
            {
                clipIndex = (clipIndex + 1) % _sound.clips.Length;
            }
        }

        AudioClip clip = clipIndex != -1 ? _sound.clips[clipIndex] : _sound.clips[0];

        if (!_skipCache && !Internal_AddSoundToCache(_soundType, clip, _delay, _cutPreviousSfxClips))
        {
            return;
        }

        AudioSource audioSource = _sound.AssignAudioSource(clip, gameObject);

        // Base offset plus a random amount within ±pitchOffsetRange scaled by pitchOffsetRatio;
        // base 1, range 0.1 and ratio 0.5 give a pitch between 0.95 and 1.05.
        audioSource.pitch = _sound.pitchBaseOffset + (_sound.pitchOffsetRatio * UnityEngine.Random.Range(-_sound.pitchOffsetRange, _sound.pitchOffsetRange));
        // The source's own volume is scaled by _volumeScale and the stored game-volume setting,
        // which is 0.6 when nothing is saved: 0.8 × 1 × 0.6 = 0.48.
        audioSource.volume *= _volumeScale * PlayerPrefs.GetFloat(GameHandler.instance.playerPrefNames.GetPrefVarName(PlayerPrefNames.PlayerPrefVarType.SettingsSliderVolumeGameValue, "gameVolumeSlider"), 0.6f);

        audioSource.Play();
    }

    /// <summary>
    /// Returns false when the same category and clip are already cached and cutting is off. With
    /// cutting on, clipAudioSource is replaced by a fresh AudioSource component and the old entry
    /// is removed before the new one is added. Any successful add makes sure the pruner is running.
    /// </summary>
    protected bool Internal_AddSoundToCache(TClipType _sound, AudioClip _clip, float _delay, bool _cutPreviousSameClip)
    {
        int existingIndex = soundsCache.FindIndex(t => t.category.Equals(_sound) && t.clip == _clip);
        if (existingIndex != -1)
        {
            if (_cutPreviousSameClip)
            {
                UnityEngine.Object.Destroy(clipAudioSource);
                clipAudioSource = gameObject.AddComponent<AudioSource>();
                
                soundsCache.RemoveAt(existingIndex);
            }
            else
            {
                return false;
            }
        }

        ClipCache clipCache = new ClipCache(_sound, _clip, _delay);
        soundsCache.Add(clipCache);

        if (soundsSFXCacheCoroutine == null)
        {
            soundsSFXCacheCoroutine = StartCoroutine(Internal_C_PreventSpamSound());
        }

        return true;
    }

    IEnumerator Internal_C_PreventSpamSound()
    {
        while (true)
        {
            // Entries leave once Time.time passes their endTime.
            soundsCache.RemoveAll(t => t.ExpiredTimestamp());
            
            if(soundsCache.Count == 0)
            {
                // The handle is cleared before ending so the next add restarts the pruner.
                soundsSFXCacheCoroutine = null;
                yield break;
            }

            yield return null;
        }
    }

    protected void Internal_PlayDelayedSoundCoroutine(TClipType _soundType, GenericSoundBank.Sound _sound, float _delay)
    {
        StartCoroutine(Internal_C_PlayDelayedSound(_soundType, _sound, _delay));
    }

    /// <summary>
    /// Reserves a cache entry with a null clip, so a second delayed request for the same category
    /// is refused while this one waits. After the timer, it plays with _skipCache set, because the
    /// slot is already held.
    /// </summary>
    IEnumerator Internal_C_PlayDelayedSound(TClipType _soundType, GenericSoundBank.Sound _sound, float _delay)
    {
        if (!Internal_AddSoundToCache(_soundType, null, _delay, false))
        {
            yield break;
        }

        yield return StartCoroutine(Timer.USDoTimer(_delay));

        Internal_PlaySound(_soundType, _sound, 0f, 1f, -1, false, true);
    }

    /// <summary>
    /// Always uses the first clip at the given fixed pitch, and caches it with no delay.
    /// </summary>
    protected void Internal_PlayPitchedSound(TClipType _soundType, GenericSoundBank.Sound _sound, float _pitch = 1, float _volumeScale = 1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
    {
        if(_sound.clips.Length == 0)
        {
            return;
        }

        AudioClip clip = _sound.clips[0];

        if (!_skipCache && !Internal_AddSoundToCache(_soundType, clip, 0, _cutPreviousSfxClips))
        {
            return;
        }

        AudioSource audioSource = _sound.AssignAudioSource(clip, gameObject);

        audioSource.pitch = _pitch;
        audioSource.volume *= _volumeScale * PlayerPrefs.GetFloat(GameHandler.instance.playerPrefNames.GetPrefVarName(PlayerPrefNames.PlayerPrefVarType.SettingsSliderVolumeGameValue, "gameVolumeSlider"), 0.6f);

        audioSource.Play();
    }

    public void PlayAudioLoop(GenericSoundBank.Sound _sound, bool isLooping = true)
    {
        PlayAudioLoop(clipAudioSource, _sound, isLooping);
    }

    public void StopAudioLoop(GenericSoundBank.Sound _sound)
    {
        StopAudioLoop(clipAudioSource, _sound);
    }

    public void StopAudioLoop()
    {
        StopAudioLoop(clipAudioSource);
    }

    public bool IsAudioLoopPlaying(GenericSoundBank.Sound _sound)
    {
        return IsAudioLoopPlaying(clipAudioSource, _sound);
    }

    /// <summary>
    /// Does nothing if the source already holds one of this sound's clips. Otherwise it picks a
    /// clip, lets the sound build a temporary source, copies that source's settings onto
    /// audioSource and destroys the temporary component before applying the game-volume setting.
    /// </summary>
    public void PlayAudioLoop(AudioSource audioSource, GenericSoundBank.Sound _sound, bool isLooping = true)
    {
        if (IsAudioLoopPlaying(audioSource, _sound))
        {
            return;
        }

        AudioClip clip = _sound.clips.Length == 1 ? _sound.clips[0] : _sound.clips[UnityEngine.Random.Range(0, _sound.clips.Length)];
        AudioSource tempSource = _sound.AssignAudioSource(clip, gameObject);

        audioSource.pitch = tempSource.pitch;
        audioSource.volume = tempSource.volume;
        audioSource.pitch = tempSource.pitch;
        audioSource.minDistance = tempSource.minDistance;
        audioSource.maxDistance = tempSource.maxDistance;
        audioSource.rolloffMode = tempSource.rolloffMode;
        audioSource.bypassReverbZones = tempSource.bypassReverbZones;
        audioSource.spatialBlend = tempSource.spatialBlend;
        audioSource.spatialize = tempSource.spatialize;

        Destroy(tempSource);
        audioSource.clip = clip;
        audioSource.volume *= PlayerPrefs.GetFloat(GameHandler.instance.playerPrefNames.GetPrefVarName(PlayerPrefNames.PlayerPrefVarType.SettingsSliderVolumeGameValue, "gameVolumeSlider"), 0.6f);
        // volGate keeps the target volume; the source starts silent and a Timer.OverTimeUS
        // callback raises it over fadeOutIntroDuration.
        if (_sound.fadeOutIntroDuration > 0)
        {
            float volGate = audioSource.volume;
            audioSource.volume = 0;
            StartCoroutine(Timer.OverTimeUS(delegate (float v)
            {
                // The volume rises from zero with the fade's progress, to the full volume at its end.
                audioSource.volume = Mathf.Clamp(volGate * v,0,volGate);
            },_sound.fadeOutIntroDuration));
        }

        audioSource.loop = isLooping;
        audioSource.Play();
    }

    public void StopAudioLoop(AudioSource audioSource, GenericSoundBank.Sound _sound)
    {
        if (!IsAudioLoopPlaying(audioSource, _sound))
        {
            return;
        }

        audioSource.Stop();
        // Clearing the clip makes IsAudioLoopPlaying return false for this source afterwards.
        audioSource.clip = null;
        audioSource.loop = false;
    }

    public void StopAudioLoop(AudioSource audioSource)
    {
        audioSource.Stop();
        audioSource.clip = null;
        audioSource.loop = false;
    }

    /// <summary>
    /// Tests which clip is assigned, not AudioSource.isPlaying, so a finished non-looping source
    /// still counts until its clip is cleared.
    /// </summary>
    public bool IsAudioLoopPlaying(AudioSource audioSource, GenericSoundBank.Sound _sound)
    {
        return audioSource.clip != null && _sound.clips.Contains(audioSource.clip);
    }

    private partial struct ClipCache
    {
        public TClipType category;
        public AudioClip clip;
        public float endTime;

        /// <summary>
        /// The entry holds its category and clip until the delay has passed and the clip has
        /// played.
        /// </summary>
        public ClipCache(TClipType _category, AudioClip _clip, float _delay)
        {
            category = _category;
            clip = _clip;
            // At Time.time 10 with a 0.5 s delay and a 2 s clip the entry expires at 12.5; a null
            // clip adds no length.
            endTime = Time.time + _delay + (_clip != null ? _clip.length : 0f);
        }
    }
}
