/// <summary>
/// The card game's calls a client makes on another's table.
/// </summary>
public enum CallbackFunction
{
	SetPlayerAction,
	NextActionState,
	NextAction
}
