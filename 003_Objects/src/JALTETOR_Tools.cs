using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small timing helpers.
/// </summary>
public static class JALTETOR_Tools
{
    /// <summary>Runs the action after the delay (seconds), on the behaviour.</summary>
    public static Coroutine DelayAction(MonoBehaviour owner, Action action, float delay) => owner.StartCoroutine(Delayed(action, delay));

    private static IEnumerator Delayed(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
