using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared helpers of the potion panels: the countdown of each task (seconds, by task index) and a
/// tolerant colour comparison.
/// </summary>
public class Helper
{
    /// <summary>The countdown of each task, by index; a task without its own countdown gets the default.</summary>
    public class CountDownTable
    {
        /// <summary>The countdown of a task without its own, in seconds.</summary>
        public const float DEFAULT_COUNTDOWN = 60f;

        private readonly Dictionary<int, float> countdowns = new Dictionary<int, float>();

        public float this[int taskIndex]
        {
            get => countdowns.TryGetValue(taskIndex, out float seconds) ? seconds : DEFAULT_COUNTDOWN;
            set => countdowns[taskIndex] = value;
        }
    }

    private const float COLOR_TOLERANCE = 0.01f;

    /// <summary>The one instance.</summary>
    public static Helper instance { get; } = new Helper();

    /// <summary>The countdown of each task, in seconds.</summary>
    public CountDownTable TaskCountDownList { get; } = new CountDownTable();

    /// <summary>Whether the two colours are the same, each channel within a hundredth.</summary>
    public bool IsColorEquals(Color a, Color b) =>
        Mathf.Abs(a.r - b.r) <= COLOR_TOLERANCE && Mathf.Abs(a.g - b.g) <= COLOR_TOLERANCE &&
        Mathf.Abs(a.b - b.b) <= COLOR_TOLERANCE && Mathf.Abs(a.a - b.a) <= COLOR_TOLERANCE;
}

/// <summary>What the menus hand to the task played next: the index of the task chosen.</summary>
public static class DataExchange
{
    public static int choosenTask;
}
