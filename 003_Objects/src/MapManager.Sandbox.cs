using System.Linq;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Objects;

public abstract partial class MapManager
{
    /// <summary>
    /// The map's task ids as the sandbox guides them: [0] the tasks switched on (assigned), [1] the
    /// ones switched off.
    /// </summary>
    public string[][] GetActiveTasks()
    {
        GameTask[] tasks = FindObjectsOfType<GameTask>();
        return new[]
        {
            tasks.Where(t => t.enabled).Select(t => t.taskId).Distinct().ToArray(),
            tasks.Where(t => !t.enabled).Select(t => t.taskId).Distinct().ToArray()
        };
    }

    /// <summary>Starts every task switched on again from its first step.</summary>
    public void ResetActiveTasks()
    {
        foreach (GameTask task in FindObjectsOfType<GameTask>().Where(t => t.enabled))
        {
            task.IsCompleted = false;
            task.IsBeingCompleted = false;
            task.taskCurrentStepCount = 0;
        }
    }

    /// <summary>Ends every sabotage under way in the rooms.</summary>
    public void SabotageReset() => SabotageManager.Instance.rooms.Clear();
}
