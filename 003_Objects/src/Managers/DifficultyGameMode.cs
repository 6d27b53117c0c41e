using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// The match's hunting record: the hunters killed so far.
    /// </summary>
    public class DifficultyGameMode
    {
        public static DifficultyGameMode Instance { get; } = new DifficultyGameMode();

        private readonly HashSet<string> deadHunters = new HashSet<string>();

        /// <summary>The user ids of the hunters killed so far.</summary>
        public IReadOnlyCollection<string> DeadHunters => deadHunters;

        /// <summary>Records the hunter (by user id) as killed.</summary>
        public void AddDeadHunter(string userId)
        {
            deadHunters.Add(userId);
        }
    }
}
