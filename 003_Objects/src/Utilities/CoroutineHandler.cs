using System;
using System.Collections;
using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Starts coroutines that don't belong to any one object (they run on the shared coroutine runner).
    /// </summary>
    public static partial class CoroutineHandler
    {
        public static Coroutine Start(IEnumerator routine) => CoroutinesHandler.StartStaticCoroutine(routine, null);

        public static Coroutine Start(Func<IEnumerator> routine) => Start(routine());

        /// <summary>Runs the action after the delay (seconds), on the owner.</summary>
        public static Coroutine PerformActionAfterDelayHandler(MonoBehaviour owner, float delay, Action action) => owner.StartCoroutine(AfterDelay(delay, action));

        private static IEnumerator AfterDelay(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action();
        }
    }
}
