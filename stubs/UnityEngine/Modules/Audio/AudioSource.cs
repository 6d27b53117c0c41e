// Stand-in for the Unity engine: audio sources, clips and the listener keep what they would play as state and track
// play time on the player loop's clock; no sound is made.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioClip : Object
    {
        public int samples { get; set; }

        public int frequency { get; set; } = 44100;

        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public bool LoadAudioData() { return true; }
    }

    // The listener is a component (on the camera); its volume is the whole game's.
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public static class AudioSettings
    {
        public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);

        // No device here ever changes.
        public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged;

        // The audio clock runs with the player loop's unscaled time.
        public static double dspTime => Time.unscaledTime;
    }

    public class AudioSource : Behaviour
    {
        static readonly Registry<AudioSource> sources = new Registry<AudioSource>();

        readonly List<float> oneShotsLeft = new List<float>();
        bool playing, paused;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public int priority { get; set; } = 128;

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float panStereo { get; set; }

        public float spatialBlend { get; set; }

        public float spread { get; set; }

        public float dopplerLevel { get; set; } = 1f;

        public float reverbZoneMix { get; set; } = 1f;

        public bool bypassReverbZones { get; set; }

        public bool spatialize { get; set; }

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        public AudioRolloffMode rolloffMode { get; set; }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        // Seconds into the clip (negative while a scheduled start is still ahead).
        public float time { get; set; }

        static AudioSource() { EngineLoop.FrameEnded += () => { foreach (var s in sources.Live(s => s.isActiveAndEnabled)) s.Advance(Time.unscaledDeltaTime); }; }

        public AudioSource() { sources.Add(this); }

        public bool isPlaying => isActiveAndEnabled && !paused && (playing || oneShotsLeft.Count > 0);

        void Advance(float deltaTime)
        {
            if (paused) return;
            float step = deltaTime * Mathf.Abs(pitch);
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
                if ((oneShotsLeft[i] -= step) <= 0f) oneShotsLeft.RemoveAt(i);
            if (!playing) return;
            time += step;
            float length = clip != null ? clip.length : 0f;
            if (time < length) return;
            if (loop && length > 0f) time %= length;
            else { playing = false; time = 0f; }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            time = 0f;
        }

        public void PlayScheduled(double dspTime)
        {
            Play();
            if (playing) time = -(float)Math.Max(0.0, dspTime - AudioSettings.dspTime);
        }

        // Starts the clip after the delay, in seconds.
        public void PlayDelayed(float delay) { PlayScheduled(AudioSettings.dspTime + Math.Max(0f, delay)); }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) oneShotsLeft.Add(clip.length);
        }

        public void Stop()
        {
            playing = paused = false;
            time = 0f;
            oneShotsLeft.Clear();
        }

        public void Pause() { paused = playing || oneShotsLeft.Count > 0; }

        public void UnPause() { paused = false; }

        // A source of its own plays the clip at the point and is destroyed when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.spatialBlend = 1f;
            source.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }

        // An exposed parameter not yet set reads as 0 (dB).
        public bool GetFloat(string name, out float value)
        {
            exposed.TryGetValue(name, out value);
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
