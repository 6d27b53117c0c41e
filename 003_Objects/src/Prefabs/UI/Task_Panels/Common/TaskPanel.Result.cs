namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>Ends the panel's game with a result: above zero it is won, else failed.</summary>
    protected void CompleteTask(int result)
    {
        if (result > 0)
            CompleteTask();
        else
            FailAndClose();
    }
}
