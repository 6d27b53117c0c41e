using UnityEngine;

namespace PrivaVo.Runtime.Singleton
{
    /// <summary>Plays clips on the sources the panels give it.</summary>
    public class AudioManager : global::Singleton<AudioManager>
    {
        /// <summary>
        /// Plays the clip on the source for the duration in seconds, or for half the clip's length
        /// when that is shorter.
        /// </summary>
        public void PlayForDurationOrHalfDistance(AudioSource source, AudioClip clip, float duration)
        {
            if (source == null || clip == null) return;
            source.clip = clip;
            source.Play();
            StartCoroutine(StopAfter(source, clip, Mathf.Min(duration, clip.length / 2f)));
        }

        private System.Collections.IEnumerator StopAfter(AudioSource source, AudioClip clip, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (source != null && source.clip == clip)
                source.Stop();
        }
    }
}
