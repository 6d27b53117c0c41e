using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutines that repeat a check or a step: until something holds, for a number of tries, or
/// for some seconds.
/// </summary>
public static class ILooper
{
    /// <summary>Checks done every interval seconds; once it holds, runs onDone. Ends without onDone once abort holds.</summary>
    public static IEnumerator LoopUntil(Func<bool> done, float interval, Action onDone, Func<bool> abort)
    {
        while (!done())
        {
            if (abort()) yield break;
            yield return new WaitForSeconds(interval);
        }
        onDone?.Invoke();
    }

    /// <summary>Checks condition once a frame, at most tries times; once it holds, runs action.</summary>
    public static IEnumerator LoopUntil(int tries, Func<bool> condition, Action action)
    {
        for (int i = 0; i < tries; i++)
        {
            if (condition())
            {
                action?.Invoke();
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Runs step every interval for seconds (again and again while repeat, until stop holds), then
    /// runs onDone.
    /// </summary>
    public static IEnumerator LoopOverSeconds(float seconds, float interval, Action step, Action onDone, Func<bool> stop, bool repeat)
    {
        do
        {
            for (float time = 0f; time < seconds && !stop(); time += interval)
            {
                step?.Invoke();
                yield return new WaitForSeconds(interval);
            }
        } while (repeat && !stop());
        onDone?.Invoke();
    }
}
