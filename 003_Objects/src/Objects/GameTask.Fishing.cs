using System;

namespace Objects
{
    /// <summary>
    /// The chore side of a task: which chore it is, how likely its minigame is to go the player's
    /// way, whether it keeps the player from the fresh air, and its progress by steps.
    /// </summary>
    public partial class GameTask
    {
        /// <summary>The chore the task is.</summary>
        public TaskTypes GameTaskType;

        /// <summary>How likely the task's minigame goes the player's way, 0 to 1.</summary>
        public float SuccessRate = 0.7f;

        /// <summary>Whether the task keeps the player from the fresh air (cleared when the game has no limits).</summary>
        [NonSerialized] public bool AvoidFreshAir = true;

        /// <summary>The task moves on by the steps given; past its last step it completes (a completed task stays so).</summary>
        public void CompleteOrProgressTask(int steps)
        {
            for (int i = 0; i < steps && !IsCompleted; i++)
                NextStep();
        }
    }
}
