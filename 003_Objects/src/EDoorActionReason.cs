/// <summary>
/// Int-backed door action reasons numbered 0 to 4, GameSetup through AIDoorBash.
/// </summary>
public enum EDoorActionReason
{
	GameSetup,
	PlayerAction,
	Sabotage,
	LockPickTask,
	AIDoorBash
}
