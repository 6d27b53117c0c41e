using Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The calls a task panel makes on its helper: registering the panel's gamepad hooks, the panel
/// opening, and letting go of a picked-up item.
/// </summary>
public partial class GamepadTaskHelper
{
    // A panel implementing IGamepadTask gets its connect, disconnect and select hooks called by
    // this helper; any other panel registers nothing.
    public void RegisterTask(TaskPanel task)
    {
        if (task is IGamepadTask gamepadTask)
            SetGamepadActions(gamepadTask.OnGamepadConnected, gamepadTask.OnGamepadDisconnect, gamepadTask.OnGamepadSelect);
    }

    // The panel opened: stick rotation starts from the stick's current angle and the focus goes
    // back to the first helper of the current tab.
    public void OnOpen()
    {
        ResetRotationTracking();
        isRRotating = isLRotating = false;
        if (gamepadHelpers.Count > 0)
            SwitchModes(currentTab, 0);
    }

    // The picked-up item is gone (dropped or hidden): the next use press picks up again.
    public void ReleaseTarget()
    {
        autoSelectLeft = true;
        currentSelectIndex = -1;
    }
}
