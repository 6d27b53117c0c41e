using System;

namespace Objects
{
    /// <summary>
    /// The steps of a task done over several panel sessions, whether its panel may close by itself,
    /// and the interact that opens or closes its panel.
    /// </summary>
    public partial class GameTask
    {
        /// <summary>Whether the task's panel may close by itself (a panel mid-step keeps it open).</summary>
        [NonSerialized] public bool CanAutoClose = true;

        /// <summary>The task moves on to its next step; past its last step (continuationIndex) it completes.</summary>
        public void NextStep()
        {
            currentContinuationIndex++;
            if (currentContinuationIndex > continuationIndex)
                Completed();
        }

        /// <summary>The player's interact on the task: its open panel closes, a closed one opens.</summary>
        public void ToggleInteract()
        {
            if (taskPanel == null)
            {
                isInteracting = false;
                return;
            }

            if (taskPanel.isCurrentlyOpen)
            {
                taskPanel.Close(false);
                isInteracting = false;
            }
            else
            {
                taskPanel.Open();
                isInteracting = true;
            }
        }
    }
}
