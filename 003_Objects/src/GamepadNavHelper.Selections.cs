using System.Collections;

public partial class GamepadNavHelper
{
	/// <summary>Whether room searches look among gamepad players' rooms.</summary>
	public bool useGamepadFindGameMatchmaking;

	/// <summary>Whether the gamepad may select the helper's controls.</summary>
	public bool gamepadSelectionsEnabled = true;

	public void EnableGamepadSelections() => gamepadSelectionsEnabled = true;

	public void DisableGamepadSelections() => gamepadSelectionsEnabled = false;

	/// <summary>A coroutine that ends at once, for where a choice runs nothing.</summary>
	public static IEnumerator doNothing()
	{
		yield break;
	}
}
