using Prefabs.UI.Task_Panels.Common;

/// <summary>The task panel open in the UI now.</summary>
public partial class UIController
{
    /// <summary>The task panel open now (set by the panel while it is open), or null.</summary>
    public TaskPanel c_task;
}
