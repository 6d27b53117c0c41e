using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// Watches one stage of the ship (such as the cargo bay door). A task done on it clogs the
    /// stage, and it unclogs again at unclogTimestamp.
    /// </summary>
    public class Detector : MonoBehaviour
    {
        /// <summary>Raised for every task a player finishes on a detector.</summary>
        public static event Action<Task> OnTaskInteraction;

        /// <summary>How long a clogged stage stays clogged.</summary>
        [SerializeField] private float clogSeconds = 60f;

        /// <summary>When the stage unclogs; null while it is not clogged.</summary>
        public DateTime? unclogTimestamp;

        public bool IsClogged => unclogTimestamp.HasValue && DateTime.Now < unclogTimestamp.Value;

        /// <summary>Reports that the task was done on a detector.</summary>
        public static void TaskInteraction(Task task) => OnTaskInteraction?.Invoke(task);

        /// <summary>Clogs the stage for clogSeconds from now.</summary>
        public void setStageClogged() => unclogTimestamp = DateTime.Now.AddSeconds(clogSeconds);
    }
}
