using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    public partial class GameplayManager
    {
        /// <summary>Whether the local player has no task left.</summary>
        public bool CompletedMyTasks => PlayableEntity.Instance != null && PlayableEntity.Instance.TasksRemaining <= 0;
    }
}
