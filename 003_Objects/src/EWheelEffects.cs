/// <summary>
/// Wheel effects stored as a byte; None is 0, so it is the default value.
/// </summary>
public enum EWheelEffects : byte
{
	None,
	Concussion,
	GlobalParty,
	GainTickets,
	ExtraVotes,
	SpeedBoost,
	Bomb,
	RollercoasterSpeedUp,
	Slime,
	Teleport
}
