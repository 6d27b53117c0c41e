using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.Switch;
using UnityEngine.InputSystem.XInput;

namespace MapleUtils
{
    /// <summary>The kind of gamepad the player holds, which decides the prompts' images.</summary>
    public enum ControllerType
    {
        None,
        Xbox,
        PS4,
        PS5,
        Switch,
        Generic
    }

    /// <summary>Tells the kind of gamepad in use.</summary>
    public static class Controllers
    {
        /// <summary>The kind of the gamepad used last; None without a gamepad.</summary>
        public static ControllerType DetectController()
        {
            Gamepad pad = Gamepad.current;
            if (pad == null)
                return ControllerType.None;
            if (pad is DualShock4GamepadHID)
                return ControllerType.PS4;
            if (pad is DualShockGamepad)
                return ControllerType.PS5;
            if (pad is XInputController)
                return ControllerType.Xbox;
            if (pad is SwitchProControllerHID)
                return ControllerType.Switch;
            return ControllerType.Generic;
        }
    }
}
