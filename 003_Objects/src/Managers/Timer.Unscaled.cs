using System;
using System.Collections;
using UnityEngine;

namespace Managers
{
    public static partial class Timer
    {
        /// <summary>Waits the seconds given in real time (unaffected by the time scale).</summary>
        public static IEnumerator USDoTimer(float seconds)
        {
            for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end;)
                yield return null;
        }

        /// <summary>Over the seconds given (real time), calls the step each frame with the share done (0 to 1), ending on 1.</summary>
        public static IEnumerator OverTimeUS(Action<float> step, float seconds)
        {
            for (float start = Time.unscaledTime; Time.unscaledTime - start < seconds;)
            {
                step(seconds > 0f ? (Time.unscaledTime - start) / seconds : 1f);
                yield return null;
            }
            step(1f);
        }
    }
}
