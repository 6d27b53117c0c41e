/*
 * Fades the rain or thunder audio source to silence over a given number of seconds and then stops
 * it. Each fade runs as its own coroutine on this singleton.
 */
using System.Collections;
using UnityEngine;

namespace DevHandlers
{
    /// <summary>
    /// The map's rain and thunder: their sounds, which fade out when the weather calms.
    /// </summary>
    public class RainHandler : Singleton<RainHandler>
    {
        public AudioSource rain;
        public AudioSource thunder;

        public void FadeRain(float seconds) => StartCoroutine(FadeOut(rain, seconds));

        public void FadeThunder(float seconds) => StartCoroutine(FadeOut(thunder, seconds));

        private static IEnumerator FadeOut(AudioSource source, float seconds)
        {
            if (source == null)
                yield break;
            float start = source.volume;
            // Volume steps down each frame from its starting level; with seconds of zero or less
            // the loop is skipped and the source goes silent at once.
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                source.volume = Mathf.Lerp(start, 0f, t / seconds);
                yield return null;
            }
            // The last frame's t/seconds falls short of 1, so zero is set explicitly before
            // stopping.
            source.volume = 0f;
            source.Stop();
        }
    }
}
