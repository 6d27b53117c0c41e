using Systems.Tasks_Management;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>Game events a panel sends up to the task it belongs to.</summary>
    public static class GameEventExtensions
    {
        /// <summary>The panel's game is won: its launcher hears of it and the panel's task completes.</summary>
        public static void SendGameEvent(this GameObject sender)
        {
            TaskLauncher launcher = sender.GetComponentInParent<TaskLauncher>();
            if (launcher != null)
                launcher.ReceiveGameEvent(sender);
            Task task = sender.GetComponentInParent<Task>();
            if (task != null)
                task.CompleteTask();
        }
    }
}
