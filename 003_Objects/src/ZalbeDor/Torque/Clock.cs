using System.Diagnostics;

namespace ZalbeDor.Torque
{
    /// <summary>A shared high-resolution stopwatch for timing fades.</summary>
    public static class Clock
    {
        public static Stopwatch Stopwatch { get; } = new Stopwatch();

        /// <summary>Starts the stopwatch (it keeps running if it already does).</summary>
        public static void StartStopwatch() => Stopwatch.Start();
    }
}
