using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The lounge games' timers: a timer calls back every second while it runs, and its duration is read on
/// the game clock.
/// </summary>
public partial class ControllerManager
{
    public enum TimerTypes
    {
        CardGameStart,
        CardGameEnd,
        CardGameState
    }

    /// <summary>A timer's reading: the time of the game clock the lounge games count on.</summary>
    public static double TimerDuration(TimerTypes type) => Time.time;

    /// <summary>Calls back once a second, until the coroutine running it is stopped.</summary>
    public static IEnumerator TimerEnumerator(Action onTick, string timerName)
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            onTick?.Invoke();
        }
    }
}
