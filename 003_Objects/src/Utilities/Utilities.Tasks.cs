using Objects;

namespace Utilities
{
    public static partial class Utilities
    {
        /// <summary>
        /// Whether the task can be picked for a player: a task is picked while it is not done and,
        /// when it is a sabotage, only when sabotages last long enough to be played.
        /// </summary>
        public static bool CanTaskBeSelected(GameTask task, bool sabotageCooldownLongEnough) =>
            task != null && !task.IsCompleted && (!task.isSabotage || sabotageCooldownLongEnough);

        /// <summary>Developers turn this on to hand tasks out in the debug order.</summary>
        public static bool debugTasksEnabled;

        public static bool DebugTasks() => debugTasksEnabled;

        /// <summary>A minigame is being played (its conductor is in the scene).</summary>
        public static bool IsMinigame() => MinigameConductorRemote.Instance != null;
    }
}
