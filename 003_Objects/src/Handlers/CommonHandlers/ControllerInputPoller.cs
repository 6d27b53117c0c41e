using UnityEngine;
using UnityEngine.InputSystem;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The gamepad's sticks and face buttons, read this frame (nothing without a gamepad).
    /// </summary>
    public class ControllerInputPoller
    {
        public static ControllerInputPoller instance { get; } = new ControllerInputPoller();

        public Vector2 leftJoystick => Gamepad.current != null ? Gamepad.current.leftStick.ReadValue() : Vector2.zero;

        public Vector2 rightJoystick => Gamepad.current != null ? Gamepad.current.rightStick.ReadValue() : Vector2.zero;

        /// <summary>Whether the primary (south) button went down this frame.</summary>
        public bool Btn_PrimaryDown => Gamepad.current != null && Gamepad.current.buttonSouth.wasPressedThisFrame;

        /// <summary>Whether the secondary (east) button went down this frame.</summary>
        public bool Btn_SecondaryDown => Gamepad.current != null && Gamepad.current.buttonEast.wasPressedThisFrame;
    }

    /// <summary>The lobby the player is in: whether it is a playtest lobby.</summary>
    public class LobbyController : Singleton<LobbyController>
    {
        public bool InPlaytestingLobby;
    }
}
