using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// Where a timer shows: the kidnapper's own display or the generic timing display.
    /// </summary>
    public enum TimingDisplay
    {
        GenericTiming,
        Kidnapper
    }

    /// <summary>
    /// The timers shown on the HUD, by name and display.
    /// </summary>
    public class ReadyUIManager
    {
        public static ReadyUIManager Instance { get; } = new ReadyUIManager();

        private readonly HashSet<(string name, TimingDisplay display)> timers = new HashSet<(string, TimingDisplay)>();

        public bool Has(string name, TimingDisplay display) => timers.Contains((name, display));

        public bool TryAdd(string name, TimingDisplay display) => timers.Add((name, display));

        /// <summary>Takes the timer off the display; false when it wasn't shown.</summary>
        public bool TryRemove(string name, TimingDisplay display) => timers.Remove((name, display));
    }
}
