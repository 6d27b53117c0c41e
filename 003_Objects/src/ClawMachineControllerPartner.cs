using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The gamepad as the claw machine reads it: a pull (south button), holding to drop (east button), the
/// stick's turn and moving the machine's base (right shoulder).
/// </summary>
public class ClawMachineControllerPartner
{
	public struct PullInput
	{
		/// <summary>How many pulls were pressed this frame.</summary>
		public int qty;

		public bool drop;

		/// <summary>The stick's turn, from -1 (left) to 1 (right).</summary>
		public float rot;

		public bool machine;
	}

	public bool ControllerActive => Gamepad.current != null;

	public PullInput ActionPull()
	{
		Gamepad gamepad = Gamepad.current;
		if (gamepad == null)
		{
			return default;
		}
		return new PullInput
		{
			qty = gamepad.buttonSouth.wasPressedThisFrame ? 1 : 0,
			drop = gamepad.buttonEast.isPressed,
			rot = -gamepad.leftStick.ReadValue().x,
			machine = gamepad.rightShoulder.isPressed
		};
	}
}
