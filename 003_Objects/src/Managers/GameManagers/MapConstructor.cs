using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;

namespace Managers.GameManagers
{
    /// <summary>The map's tasks as it was built, each with the input action that fixes it.</summary>
    public class MapConstructor : Singleton<MapConstructor>
    {
        /// <summary>The map's tasks, by the action that fixes them.</summary>
        public static readonly Dictionary<EInputActions, List<GameTask>> tasks = new Dictionary<EInputActions, List<GameTask>>();

        /// <summary>The first of the tasks fixed by the action that the player holds (any of them when it holds none); null when there is none.</summary>
        public GameTask GetByType(Dictionary<EInputActions, List<GameTask>> byAction, EInputActions action, PlayableEntity player)
        {
            if (!byAction.TryGetValue(action, out List<GameTask> found) || found.Count == 0) return null;
            EntityTaskComponent held = player != null ? player.GetComponent<EntityTaskComponent>() : null;
            return (held != null ? found.Find(task => held.tasks.Contains(task)) : null) ?? found[0];
        }
    }
}
