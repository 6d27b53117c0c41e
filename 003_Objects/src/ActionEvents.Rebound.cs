using System;

public static partial class ActionEvents
{
	/// <summary>Raised when the player's input actions are bound to other controls.</summary>
	public static event Action OnActionsRebound;

	public static void ActionsRebound() => OnActionsRebound?.Invoke();
}
