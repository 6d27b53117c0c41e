using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The gamepad's shared input actions: the right stick, and a button action for each direction
/// and the menu button.
/// </summary>
public partial class GamepadHelper
{
	/// <summary>An action that fires when any of its buttons is pressed.</summary>
	public class ButtonActions
	{
		public readonly InputAction AnyControlButtonPressed;

		public ButtonActions(string name, string binding) =>
			AnyControlButtonPressed = new InputAction(name, InputActionType.Button, binding);
	}

	/// <summary>The gamepad's actions.</summary>
	public class GamepadActions
	{
		public readonly InputAction rStick = new InputAction("RStick", InputActionType.Value, "<Gamepad>/rightStick");
		public readonly ButtonActions left = new ButtonActions("Left", "<Gamepad>/dpad/left");
		public readonly ButtonActions down = new ButtonActions("Down", "<Gamepad>/dpad/down");
		public readonly ButtonActions right = new ButtonActions("Right", "<Gamepad>/dpad/right");
		public readonly ButtonActions menu = new ButtonActions("Menu", "<Gamepad>/start");
	}

	/// <summary>The set of actions (one set for the whole game).</summary>
	public class InputActionSet
	{
		public readonly GamepadActions gamepad = new GamepadActions();
	}

	private static GamepadHelper instance;

	/// <summary>The helper in the scene (made when there is none).</summary>
	public static GamepadHelper Instance =>
		instance != null ? instance : instance = FindObjectOfType<GamepadHelper>() ?? new GameObject(nameof(GamepadHelper)).AddComponent<GamepadHelper>();

	public static readonly InputActionSet sharedInputActions = new InputActionSet();

	public InputActionSet inputActions => sharedInputActions;
}
