using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Routines that step a value over time.
    /// </summary>
    public static class Lerp
    {
        /// <summary>Calls onStep with the curve's value every frame until the curve's end time, then onEnd.</summary>
        public static IEnumerator AnimateCurve(AnimationCurve curve, Action<float> onStep, Action onEnd = null)
        {
            float end = curve != null && curve.length > 0 ? curve[curve.length - 1].time : 0f;
            for (float t = 0f; t < end; t += Time.deltaTime)
            {
                onStep?.Invoke(curve.Evaluate(t));
                yield return null;
            }

            onEnd?.Invoke();
        }

        /// <summary>Calls onStep with the time elapsed every frame for the seconds given, then onEnd.</summary>
        public static IEnumerator Animate(float seconds, Action<float> onStep, Action onEnd = null)
        {
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                onStep?.Invoke(t);
                yield return null;
            }

            onStep?.Invoke(seconds);
            onEnd?.Invoke();
        }

        /// <summary>Calls action after the seconds given.</summary>
        public static IEnumerator Delay(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action?.Invoke();
        }

        /// <summary>Calls action at the next frame (with the frame's time step).</summary>
        public static IEnumerator NextFrame(Action<float> action)
        {
            yield return null;
            action?.Invoke(Time.deltaTime);
        }
    }

    /// <summary>
    /// A timer that calls its action once the seconds have passed (again and again when repeating).
    /// </summary>
    public class SimpleTimer
    {
        public SimpleTimer(float seconds, bool repeating, Action action)
        {
            Seconds = seconds;
            Repeating = repeating;
            Action = action;
        }

        public float Seconds { get; }
        public bool Repeating { get; }
        public Action Action { get; }
        public float Elapsed;
    }

    /// <summary>
    /// Runs the simple timers on the shared coroutine runner.
    /// </summary>
    public static partial class Timer
    {
        private static readonly List<SimpleTimer> timers = new List<SimpleTimer>();
        private static bool running;

        public static IReadOnlyList<SimpleTimer> Running => timers;

        /// <summary>Calls the action once after the seconds, unless the owner is gone by then.</summary>
        public static void Schedule(MonoBehaviour owner, float seconds, Action action) =>
            Add(new SimpleTimer(seconds, false, () => { if (owner != null) action?.Invoke(); }));

        public static void Add(SimpleTimer timer)
        {
            if (timer == null) return;
            timers.Add(timer);
            if (running) return;
            running = true;
            Utilities.CoroutineHandler.Start(Tick());
        }

        private static IEnumerator Tick()
        {
            while (timers.Count > 0)
            {
                yield return null;
                foreach (var timer in timers.ToArray())
                {
                    timer.Elapsed += Time.deltaTime;
                    if (timer.Elapsed < timer.Seconds) continue;
                    timer.Action?.Invoke();
                    if (timer.Repeating) timer.Elapsed = 0f;
                    else timers.Remove(timer);
                }
            }

            running = false;
        }
    }

    /// <summary>
    /// Waits a number of frames.
    /// </summary>
    public static class WaitUtils
    {
        /// <summary>Waits the frames, then calls onDone (with true).</summary>
        public static IEnumerator WaitForFrames(int frames, Action<bool> onDone)
        {
            for (int i = 0; i < frames; i++) yield return null;
            onDone?.Invoke(true);
        }
    }
}
