/// <summary>The panel the UI's buttons drive now, set while a gauges panel is open for the local player.</summary>
public partial class UIInputManager
{
    public Prefabs.UI.Task_Panels.Common.MultipleGauges_IO MultipleGauges_IO;
}
