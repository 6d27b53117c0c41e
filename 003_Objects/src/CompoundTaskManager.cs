/// <summary>
/// A task made of several panels: how many of its parts are left, and whether it is done.
/// </summary>
public class CompoundTaskManager : Singleton<CompoundTaskManager>
{
    /// <summary>Parts of the task still to do.</summary>
    public int remainingTasks = 1;

    /// <summary>Set once every part is done.</summary>
    public bool taskComplete;

    public static CompoundTaskManager Get() => Instance;

    public static CompoundTaskManager Cast() => Instance;

    /// <summary>Whether the part being played is the last one left.</summary>
    public bool OnlyTaskLeft() => remainingTasks == 1;

    /// <summary>A part is done; the task is complete when none is left.</summary>
    public void CompletePart()
    {
        if (remainingTasks > 0) remainingTasks--;
        taskComplete = remainingTasks == 0;
    }
}
