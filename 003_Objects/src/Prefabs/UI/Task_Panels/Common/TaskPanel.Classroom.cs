namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>The classroom's teacher the panel's chores are reported to.</summary>
    protected Teacher teacher => PanelController.Panel.teacher;
}
