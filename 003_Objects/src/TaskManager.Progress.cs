using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;

public partial class TaskManager
{
    /// <summary>The share (0-1) of every player's tasks that are done; 0 while nobody has tasks.</summary>
    public static float GetGlobalProgress()
    {
        var tasks = PlayableEntity.PlayableEntities.Values
            .Where(p => p != null)
            .Select(p => p.GetComponent<EntityTaskComponent>())
            .Where(c => c != null && c.tasks != null)
            .SelectMany(c => c.tasks)
            .Where(t => t != null)
            .ToList();
        return tasks.Count == 0 ? 0f : tasks.Count(t => t.IsCompleted) / (float)tasks.Count;
    }
}
