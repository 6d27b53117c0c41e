using System;
using Handlers.LoadingSceneHandlers;

namespace Managers.GameManagers
{
    /// <summary>A time on the game's virtual clock, as the calendar reads it: its month and its date.</summary>
    public readonly struct ClockTime
    {
        public ClockTime(DateTime time) => Time = time;

        /// <summary>The time itself.</summary>
        public DateTime Time { get; }

        public Month Month => (Month)Time.Month;

        /// <summary>The day of the month (1 to 31).</summary>
        public int Date => Time.Day;
    }
}
