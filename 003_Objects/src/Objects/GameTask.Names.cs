using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;

namespace Objects
{
    public partial class GameTask
    {
        /// <summary>The task's name (its id).</summary>
        public string Name => taskId;

        public GameTask()
        {
        }

        /// <summary>A task known by its name.</summary>
        public GameTask(string name)
        {
            taskId = name;
            taskDisplayName = name;
        }

        /// <summary>A copy of the task's name.</summary>
        public GameTask(GameTask task) : this(task != null ? task.taskId : null)
        {
            if (task != null)
                taskDisplayName = task.taskDisplayName;
        }

        /// <summary>Every task of the match's players, by name, as one comma-separated list.</summary>
        public static string GetAllTasks() => string.Join(",", PlayersTasks().Select(t => t.Name).Distinct());

        /// <summary>The names of the tasks the other players completed (the tasks they can report).</summary>
        public static IEnumerable<string> ReportersForTask() =>
            PlayableEntity.PlayableEntities.Values
                .Where(p => p != null && !p.IsLocal)
                .SelectMany(p => p.GetComponent<EntityTaskComponent>()?.tasks ?? new List<GameTask>())
                .Where(t => t != null && t.IsCompleted)
                .Select(t => t.Name);

        private static IEnumerable<GameTask> PlayersTasks() =>
            PlayableEntity.PlayableEntities.Values
                .Where(p => p != null)
                .SelectMany(p => p.GetComponent<EntityTaskComponent>()?.tasks ?? new List<GameTask>())
                .Where(t => t != null);
    }
}
