/// <summary>The gamepad's state as tasks that read the sticks themselves report it.</summary>
public partial class GamepadTaskHelper
{
    /// <summary>Set while the left stick steers the task.</summary>
    public bool leftStickActive;

    /// <summary>The task read gamepad input: the gamepad is detected and in use.</summary>
    public void SetGamepadState()
    {
        gamepadDetected = true;
        gamepadBeingUsed = true;
    }
}
