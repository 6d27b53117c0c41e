namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The ends a panel's game calls by name (Invoke("TaskFinished", delay), Invoke("TaskFailed", delay)).</summary>
public abstract partial class TaskPanel
{
    /// <summary>The game is won: the panel's task completes and the panel closes.</summary>
    protected void TaskFinished() => CompleteTask();

    /// <summary>The game is lost: the panel closes with a failure.</summary>
    protected void TaskFailed() => FailAndClose();
}
