using Managers.GameManagers;

namespace Handlers.GameHandlers.TaskHandlers
{
    public partial class TasksHandler
    {
        /// <summary>
        /// Shows the local player's count of assigned tasks again, from the map's task handler.
        /// </summary>
        public static void UpdateTaskCount()
        {
            var handler = GameplayMapManager.Instance != null ? GameplayMapManager.Instance.tasksHandler : null;
            if (handler != null) handler.UpdateTaskVisuals();
        }
    }
}
