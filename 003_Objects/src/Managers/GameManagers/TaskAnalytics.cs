using GameAnalyticsSDK;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
    /// <summary>Reports the party's tasks to the analytics: each task started and completed, by type.</summary>
    public class TaskAnalytics
    {
        public void StartTask(TaskType type) => GameAnalytics.NewDesignEvent("Task:Start:" + type);

        public void СompleteTask(TaskType type) => GameAnalytics.NewDesignEvent("Task:Complete:" + type);
    }
}
