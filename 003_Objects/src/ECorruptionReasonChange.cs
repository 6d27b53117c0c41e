/// <summary>
/// Int-backed corruption reasons with eleven values, Unknown 0 through FullReset 10.
/// </summary>
public enum ECorruptionReasonChange
{
	Unknown,
	DayAndNightCycle,
	CompletedTask,
	KillPlayer,
	CorruptCapacity,
	PickupArtifact,
	DemonContact,
	StartRound,
	Reconnection,
	CrowReconnectionOverride,
	FullReset
}
