/// <summary>The gamepad UI shows an alert while any of its keybind prompts is needed.</summary>
public partial class ControllerUITaskManager
{
    public bool isShowingAlert => UINeeded.Count > 0;
}
