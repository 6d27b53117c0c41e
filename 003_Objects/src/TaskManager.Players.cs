using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;

public partial class TaskManager
{
    /// <summary>The completed tasks' names of each player, by player id.</summary>
    public static Dictionary<string, IEnumerable<string>> PlayerTasks =>
        PlayableEntity.PlayableEntities.ToDictionary(p => p.Key, p => CompletedOf(p.Value));

    /// <summary>The tasks assigned to the local player.</summary>
    public static List<GameTask> PlayerAssignedTasks =>
        PlayableEntity.Instance != null && PlayableEntity.Instance.GetComponent<EntityTaskComponent>() != null
            ? PlayableEntity.Instance.GetComponent<EntityTaskComponent>().tasks.Where(t => t != null).ToList()
            : new List<GameTask>();

    /// <summary>Whether the local player's side won the last match.</summary>
    public static bool Won;

    private static IEnumerable<string> CompletedOf(PlayableEntity player)
    {
        EntityTaskComponent component = player != null ? player.GetComponent<EntityTaskComponent>() : null;
        return component == null ? Enumerable.Empty<string>() : component.tasks.Where(t => t != null && t.IsCompleted).Select(t => t.Name).ToList();
    }
}
