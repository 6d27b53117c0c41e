using System;
using System.Collections;
using UnityEngine;

/// <summary>Timing helpers run on a behaviour.</summary>
public static class MonoHelper
{
    /// <summary>Runs the action once the seconds given have passed, on the owner's coroutines.</summary>
    public static Coroutine Invoke(Action action, float delay, MonoBehaviour owner) => owner.StartCoroutine(Delayed(action, delay));

    private static IEnumerator Delayed(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action?.Invoke();
    }
}
