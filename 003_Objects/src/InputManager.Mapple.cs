using Managers.GameManagers;
using UnityEngine.InputSystem;

public partial class InputManager
{
    /// <summary>
    /// Puts the joysticks in the mode back to their own mode: always, or only while no gamepad is
    /// connected.
    /// </summary>
    public static void ResetMapsByMappleType(InputMapple.EType type, VirtualJoystick.EJoystickMode mode)
    {
        if (type == InputMapple.EType.ONLY_IF_DEVICE_IS_DISCONNECTED && Gamepad.current != null)
            return;
        foreach (VirtualJoystick joystick in VirtualJoystick.All.ToArray())
            if (joystick.Mode == mode)
                joystick.ResetMode();
    }
}
