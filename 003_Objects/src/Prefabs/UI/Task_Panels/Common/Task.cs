using Handlers.GameHandlers.TaskHandlers;
using UnityEngine;
using UnityEngine.Events;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// The task a panel works on: its progress, whether it is complete, and who hears of the
    /// completion. It sits on the panel's game object.
    /// </summary>
    public partial class Task : MonoBehaviour
    {
        public UnityEvent OnCompletedTask = new();

        public bool IsComplete { get; private set; }

        public int Progress { get; private set; }

        public void IncrementProgress() => Progress++;

        /// <summary>The task starts again undone (a new game's task on the same panel).</summary>
        public void ResetTask() => (IsComplete, Progress) = (false, 0);

        /// <summary>The panel the task sits on ends won (its OnComplete with true): the task completes.</summary>
        private void Awake()
        {
            if (TryGetComponent(out TaskPanel panel))
                panel.OnComplete += success => { if (success) CompleteTask(); };
        }

        /// <summary>
        /// Completes the task once; listeners hear of the first completion only. The round's task
        /// whose panel window holds the panel is done with it.
        /// </summary>
        public void CompleteTask()
        {
            if (IsComplete) return;
            IsComplete = true;
            OnCompletedTask.Invoke();
            TaskPanelHandler handler = GetComponentInParent<TaskPanelHandler>();
            if (handler != null && handler.parentTask != null)
            {
                handler.parentTask.isInteracting = false;
                handler.parentTask.Completed();
            }
        }

        /// <summary>Hides the panel the task sits on.</summary>
        public void Close() => gameObject.SetActive(false);
    }
}
