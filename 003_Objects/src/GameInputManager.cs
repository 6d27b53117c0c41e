using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The players' controllers, by actor number: what each pressed this frame.
/// </summary>
public partial class GameInputManager : Singleton<GameInputManager>
{
    /// <summary>
    /// A player's controller. The local player's reads the devices: action two is the gamepad's east button or Escape.
    /// </summary>
    public class PlayerInputController
    {
        public bool isLocal = true;

        public bool actionTwoButtonDown =>
            isLocal && ((Gamepad.current != null && Gamepad.current.buttonEast.wasPressedThisFrame) || Input.GetKeyDown(KeyCode.Escape));
    }

    private readonly Dictionary<int, PlayerInputController> controllers = new Dictionary<int, PlayerInputController>();

    public PlayerInputController GetController(int actorNumber)
    {
        if (!controllers.TryGetValue(actorNumber, out var controller))
            controllers[actorNumber] = controller = new PlayerInputController();
        return controller;
    }
}
