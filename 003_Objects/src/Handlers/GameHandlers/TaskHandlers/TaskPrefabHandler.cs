using Objects;
using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// The entry of a task in the task list: the task's name, crossed out once the task is done; it goes with its
    /// task. A target points at the task it leads to.
    /// </summary>
    public class TaskPrefabHandler : MonoBehaviour
    {
        [SerializeField] private TMP_Text taskText;

        private GameTask task;
        private bool listed;

        public GameTask Task => task;

        /// <summary>The entry stands for the task: it shows its name.</summary>
        public void SetTask(GameTask gameTask)
        {
            task = gameTask;
            listed = true;
            taskText.text = gameTask.taskName;
        }

        private void Update()
        {
            if (!listed)
                return;
            if (task == null)
            {
                Destroy(gameObject);
                return;
            }
            taskText.fontStyle = task.IsCompleted ? taskText.fontStyle | FontStyles.Strikethrough : taskText.fontStyle & ~FontStyles.Strikethrough;
        }
    }
}
