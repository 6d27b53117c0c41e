using System.Collections;
using UnityEngine;

namespace Second
{
    /// <summary>
    /// The players' light: the ambient light's level, and the warlock's post effects while torches or locusts are out.
    /// </summary>
    public class PlayerLightsHandler : Singleton<PlayerLightsHandler>
    {
        /// <summary>Whether the warlock's post effect is on for dark torches, and for locusts.</summary>
        public static bool WarlockPostTorches { get; private set; }
        public static bool WarlockPostLocusts { get; private set; }

        /// <summary>The ambient light's level (1 is full light).</summary>
        public float ambientLight = 1f;

        public static void EnableWarlockPostTorches() => WarlockPostTorches = true;

        public static void DisableWarlockPostTorches() => WarlockPostTorches = false;

        public static void DisableWarlockPostLocusts() => WarlockPostLocusts = false;

        /// <summary>Brings the ambient light to the level over the time (seconds).</summary>
        public void FadeAmbientLightIncrease(float target, float seconds) => StartCoroutine(Fade(target, seconds));

        private IEnumerator Fade(float target, float seconds)
        {
            float start = ambientLight;
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                ambientLight = Mathf.Lerp(start, target, t / seconds);
                yield return null;
            }
            ambientLight = target;
        }
    }
}
