using System.Collections.Generic;
using Assets.Scripts.Objects;

namespace Objects.ItemIntegration
{
    /// <summary>
    /// The kinds of unlockable data that carry more than the plain item.
    /// </summary>
    public static class Unlockables
    {
        /// <summary>
        /// A goose cosmetic's data, with the container that runs the goose's behaviours.
        /// </summary>
        public class GooseData : UnlockableInfo
        {
            public GooseContainer Container = new GooseContainer();
        }

        /// <summary>
        /// The goose's behaviours forced to run.
        /// </summary>
        public class GooseContainer
        {
            public readonly HashSet<BehaviorTaskAIGoose.ForceRun> forced = new HashSet<BehaviorTaskAIGoose.ForceRun>();

            public void AddForceRun(BehaviorTaskAIGoose.ForceRun task) => forced.Add(task);

            public void ResetForceRun(BehaviorTaskAIGoose.ForceRun task) => forced.Remove(task);
        }
    }
}
