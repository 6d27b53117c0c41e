using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>Shared helpers of the task panels.</summary>
    public static class TaskPanelRepository
    {
        /// <summary>The panels' sound effects.</summary>
        public static class SFX
        {
            /// <summary>Plays the clip once on the source at a slightly varied pitch, so repeats don't sound the same.</summary>
            public static void PlaySoundPitchVaried(AudioSource source, AudioClip clip, float variation = 0.1f)
            {
                source.pitch = 1f + Random.Range(-variation, variation);
                source.PlayOneShot(clip);
            }

            /// <summary>The name of the panels' second shared sound (the audio manager's clip of that name).</summary>
            public const string SFX2 = "SFX2";

            /// <summary>Plays the audio manager's sound of that name at once.</summary>
            public static void PlayImmediate(string sound)
            {
                if (AudioManager.Instance != null)
                    AudioManager.Instance.Play(sound);
            }

            /// <summary>
            /// Adds a source of its own for the clip to the object (so it does not cut off other
            /// sounds there), set as given; with play it starts at once, and with removeWhenDone
            /// it is removed once the clip has played.
            /// </summary>
            public static AudioSource AddAudioSource(GameObject owner, AudioClip clip, float volume, float pitch, bool loop, bool play, int priority, bool removeWhenDone)
            {
                AudioSource source = owner.AddComponent<AudioSource>();
                source.clip = clip;
                source.volume = volume;
                source.pitch = pitch;
                source.loop = loop;
                source.priority = priority;
                if (play)
                    source.Play();
                if (removeWhenDone && !loop && clip != null)
                    Object.Destroy(source, clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch)));
                return source;
            }
        }
    }
}
