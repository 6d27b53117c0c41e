using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Plays the game's sound effects, each from its own list of clips.
    /// </summary>
    public class AudioClipsManager : Singleton<AudioClipsManager>
    {
        [Serializable]
        public class SoundClips
        {
            public ESoundSFX sound;
            public AudioClip[] clips;
        }

        public List<SoundClips> sounds = new();
        public AudioSource source;

        /// <summary>
        /// Plays one of the sound's clips (the forced one, else a random one) after the delay;
        /// cutting the previous clips stops what the source plays first. The cache is not used here.
        /// </summary>
        public void PlaySound(ESoundSFX sound, float _delay = 0f, float _volumeScale = 1f, int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            SoundClips entry = sounds.Find(s => s.sound == sound);
            if (entry == null || entry.clips == null || entry.clips.Length == 0) return;

            AudioClip clip = entry.clips[_forcedIndex >= 0 && _forcedIndex < entry.clips.Length ? _forcedIndex : UnityEngine.Random.Range(0, entry.clips.Length)];
            if (source == null) source = gameObject.AddComponent<AudioSource>();
            if (_delay > 0f) StartCoroutine(PlayLater(clip, _delay, _volumeScale, _cutPreviousSfxClips));
            else Play(clip, _volumeScale, _cutPreviousSfxClips);
        }

        private IEnumerator PlayLater(AudioClip clip, float delay, float volumeScale, bool cut)
        {
            yield return new WaitForSeconds(delay);
            Play(clip, volumeScale, cut);
        }

        private void Play(AudioClip clip, float volumeScale, bool cut)
        {
            if (cut) source.Stop();
            source.PlayOneShot(clip, volumeScale);
        }
    }
}
