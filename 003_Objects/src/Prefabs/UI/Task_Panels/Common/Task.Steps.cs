namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>The task's state (whether it can be lost), its step, whether it is the tutorial's, and its end.</summary>
    public partial class Task
    {
        public enum TaskState
        {
            Normal,
            Loseable
        }

        public TaskState State { get; set; } = TaskState.Normal;

        /// <summary>Whether the task is played in the tutorial.</summary>
        public bool IsTutorial;

        /// <summary>The step the task is at (its progress).</summary>
        public float Step => Progress;

        /// <summary>The last step is done: the task completes.</summary>
        public void CompleteFinalTask()
        {
            IncrementProgress();
            CompleteTask();
        }

        /// <summary>The panel lets go of what it drags.</summary>
        public void ReleaseDraggableItem()
        {
            DraggableTaskPanel panel = GetComponent<DraggableTaskPanel>();
            if (panel != null)
                panel.ReleaseDraggedItems();
        }
    }
}
