using System;
using System.Collections;
using UnityEngine;

namespace Utilities
{
    public static partial class Utility
    {
        /// <summary>Runs the action after delay seconds on the owner's coroutines (not when the owner is disabled first).</summary>
        public static Coroutine DelayAction(MonoBehaviour owner, float delay, Action action) => owner.StartCoroutine(Delayed(delay, action));

        private static IEnumerator Delayed(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();
        }
    }
}
