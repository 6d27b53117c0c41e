using System.Collections.Generic;
using Assets.Scripts.Objects;

namespace ClawMachine
{
    /// <summary>
    /// Lifetime-earned bookkeeping of the event machines: per machine, how many of its free-play tokens the player has
    /// earned. Only rises of the balance count (spending a token earns nothing), and counting starts again when the
    /// machine's threshold changes, as a new threshold means a new event.
    /// </summary>
    public class GachaManager
    {
        public static GachaManager Instance { get; } = new GachaManager();

        private class LifetimeEarned
        {
            public long earned;
            public long lastBalance;
            public int threshold;
        }

        private readonly Dictionary<string, LifetimeEarned> lifetimeEarned = new();

        public long GetLifetimeEarned(string machineId, long balance)
        {
            return Track(machineId, balance).earned;
        }

        /// <summary>
        /// The threshold an event message names: its first parameter that is a whole number (0 when none is).
        /// </summary>
        public int GetLifetimeEarnedThreshold(GachaMessage gachaMessage)
        {
            foreach (string parameter in gachaMessage.parameters ?? new string[0])
            {
                if (int.TryParse(parameter, out int threshold))
                {
                    return threshold;
                }
            }

            return 0;
        }

        public void ChangeLifetimeEarned(string machineId, int threshold, long balance)
        {
            if (lifetimeEarned.TryGetValue(machineId, out LifetimeEarned entry) && entry.threshold != threshold)
            {
                lifetimeEarned.Remove(machineId);
            }

            Track(machineId, balance).threshold = threshold;
        }

        // The tokens held when a machine is first seen count as earned.
        private LifetimeEarned Track(string machineId, long balance)
        {
            if (!lifetimeEarned.TryGetValue(machineId, out LifetimeEarned entry))
            {
                entry = new LifetimeEarned { earned = balance, lastBalance = balance };
                lifetimeEarned[machineId] = entry;
            }
            else if (balance > entry.lastBalance)
            {
                entry.earned += balance - entry.lastBalance;
            }

            entry.lastBalance = balance;
            return entry;
        }
    }
}
