using System;
using System.Collections;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Runs actions later, on the shared coroutine runner.
    /// </summary>
    public static class Coroutines
    {
        /// <summary>Runs the action at the next frame.</summary>
        public static Coroutine Delay(Action action) => Utilities.CoroutineHandler.Start(DelayRoutine(action, 0f));

        /// <summary>Runs the action after the seconds given.</summary>
        public static Coroutine Delay(Action action, float seconds) => Utilities.CoroutineHandler.Start(DelayRoutine(action, seconds));

        private static IEnumerator DelayRoutine(Action action, float seconds)
        {
            if (seconds > 0f) yield return new WaitForSeconds(seconds);
            else yield return null;
            action?.Invoke();
        }
    }

    /// <summary>
    /// The roles' network manager.
    /// </summary>
    public class RoleManager
    {
        /// <summary>The roles' difficulty stars.</summary>
        public readonly RoleDifficultyStar hasDifficultyStar = new RoleDifficultyStar();
    }

    /// <summary>
    /// Runs the networked actions of the manager T.
    /// </summary>
    public static class NetworkingManager<T>
    {
        /// <summary>
        /// Runs action now, onTick every frame for the seconds given, then onEnd; answers the running coroutine.
        /// </summary>
        public static Coroutine InvokeActionForDuration(Action action, Action onTick = null, float duration = 0f, Action onEnd = null) =>
            Utilities.CoroutineHandler.Start(Run(action, onTick, duration, onEnd));

        private static IEnumerator Run(Action action, Action onTick, float duration, Action onEnd)
        {
            action?.Invoke();
            float end = Time.time + duration;
            while (Time.time < end)
            {
                onTick?.Invoke();
                yield return null;
            }

            onEnd?.Invoke();
        }
    }
}
