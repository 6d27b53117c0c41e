using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class TaskHandler
    {
        /// <summary>
        /// The local player stops the task it is at (the task whose nearby entity it is); unless
        /// forced, a completed task is left as it is. False when it was at none.
        /// </summary>
        public static bool TryCancelCurrentTask(bool force = false)
        {
            var local = PlayableEntity.Instance;
            bool cancelled = false;
            if (local == null) return false;

            foreach (var task in Object.FindObjectsOfType<TaskHandler>())
            {
                if (task.CurrentEntityNearby != local || (!force && task.TaskCompleted)) continue;
                task.CurrentEntityNearby = null;
                cancelled = true;
            }

            return cancelled;
        }
    }
}
