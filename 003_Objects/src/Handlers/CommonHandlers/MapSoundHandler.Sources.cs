using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The map sound handler's other sources (foley, scare), the lobby music state, pitch effects,
    /// the sound effects queued while the foley source is off, and the footsteps.
    /// </summary>
    public partial class MapSoundHandler
    {
        /// <summary>A sound effect asked for while the foley source was off, with its arguments.</summary>
        public readonly struct QueuedSFX
        {
            public readonly ESoundSFX sound;
            public readonly float delay;
            public readonly float volumeScale;
            public readonly int forcedIndex;
            public readonly bool cutPreviousSfxClips;
            public readonly bool skipCache;

            public QueuedSFX(ESoundSFX sound, float delay, float volumeScale, int forcedIndex, bool cutPreviousSfxClips, bool skipCache)
            {
                this.sound = sound;
                this.delay = delay;
                this.volumeScale = volumeScale;
                this.forcedIndex = forcedIndex;
                this.cutPreviousSfxClips = cutPreviousSfxClips;
                this.skipCache = skipCache;
            }
        }

        /// <summary>The lobby's phase, which picks the lobby music.</summary>
        public static ELobbyMode LOBBY_MODE;

        /// <summary>The foley's playback speed while helium is breathed (the default otherwise).</summary>
        public static float HELIUM_TIME = PITCH_DEFAULT;

        [Header("Other sources")]
        [SerializeField] private AudioSource foley_source = null;
        [SerializeField] private AudioSource scare_source = null;

        /// <summary>The volume sound effects play at.</summary>
        public float VOLUME_SFX = 1f;

        /// <summary>The pitch of the room effects.</summary>
        public float public_pitchValue = PITCH_DEFAULT;

        private bool _isReturnToLOBBYOverride;
        private int previousFootstepIndex = -1;
        private readonly Queue<QueuedSFX> _QUEUED_SFX = new Queue<QueuedSFX>();

        private AudioSource _scareAudioSource => scare_source;

        /// <summary>The foley's playback speed.</summary>
        private float SPEED
        {
            get => foley_source.pitch;
            set => foley_source.pitch = value;
        }

        /// <summary>Plays the sound effects queued while the foley source was off, once it is on.</summary>
        private void Update()
        {
            while (_QUEUED_SFX.Count > 0 && foley_source.isActiveAndEnabled)
            {
                QueuedSFX queued = _QUEUED_SFX.Dequeue();
                PlaySound_SFX(queued.sound, queued.delay, queued.volumeScale, queued.forcedIndex, queued.cutPreviousSfxClips, queued.skipCache);
            }
        }

        /// <summary>Moves the room effects' pitch to the target over the duration.</summary>
        private IEnumerator _VaryPitchWithTime(float duration, float targetPitch)
        {
            float start = public_pitchValue;
            float time = 0;
            while (time < duration)
            {
                time += Time.deltaTime;
                public_pitchValue = Mathf.Lerp(start, targetPitch, time / duration);
                roomEffectAudioSource.pitch = public_pitchValue;
                yield return null;
            }
            public_pitchValue = targetPitch;
            roomEffectAudioSource.pitch = targetPitch;
        }

        /// <summary>Loops the sound on the room effect source, fully spatial, after the delay.</summary>
        private void PlayLoopSFX_SpatialBlend_1(ESoundSFX soundType, float delay)
        {
            if (!sounds.Find(soundType, out GenericSoundBank.Sound sound))
                return;
            roomEffectAudioSource.clip = sound.clip;
            roomEffectAudioSource.loop = true;
            roomEffectAudioSource.spatialBlend = 1;
            roomEffectAudioSource.PlayDelayed(delay);
        }

        /// <summary>One of the indices, at random, other than the one excluded when another exists.</summary>
        private static int GetRandomExclude(int[] range, int exclude)
        {
            if (range == null || range.Length == 0)
                return exclude;
            int index = range[Random.Range(0, range.Length)];
            if (index == exclude && range.Length > 1)
                index = range[(System.Array.IndexOf(range, index) + 1) % range.Length];
            return index;
        }

        /// <summary>Plays the sound effect the index stands for.</summary>
        private void PlayRoleSFX(int index) => PlaySound_SFX((ESoundSFX)index);
    }
}
