namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>
    /// Marks progress on the panel's task for the local player: one step, or as many as the amount given
    /// when more (the stage tells which part of the task it is, for the panels that have several).
    /// </summary>
    protected void RequestMarkProgressLocalPlayer(int stage, int amount)
    {
        for (int i = 0; i < (amount > 1 ? amount : 1); i++)
            _task.IncrementProgress();
    }
}
