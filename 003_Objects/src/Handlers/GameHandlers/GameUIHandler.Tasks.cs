using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Managers.GameManagers;
using Objects;
using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>The game UI's list of the local player's tasks.</summary>
    public partial class GameUIHandler
    {
        [SerializeField] private TMP_Text playerTasksText;

        /// <summary>
        /// Lists the names of the local player's tasks, one a line, and puts each task not yet listed in the HUD's task
        /// list (the map's task handler's task list, an entry of its task UI a task).
        /// </summary>
        public void UpdatePlayerTasksList()
        {
            var player = PlayableEntity.Instance;
            if (player == null || player.taskComponent == null)
                return;
            if (playerTasksText != null)
                playerTasksText.text = string.Join("\n", player.taskComponent.tasks.Where(t => t != null).Select(t => t.taskName));
            TasksHandler handler = GameplayMapManager.Instance != null ? GameplayMapManager.Instance.tasksHandler : null;
            if (handler == null || handler.taskUIPrefab == null || handler.taskList == null)
                return;
            foreach (GameTask task in player.taskComponent.tasks)
            {
                if (task == null || task.taskUIInList != null)
                    continue;
                task.taskUIInList = Instantiate(handler.taskUIPrefab, handler.taskList).GetComponent<TaskPrefabHandler>();
                task.taskUIInList.SetTask(task);
            }
        }
    }
}
