/// <summary>
/// Byte-backed mark reset reasons numbered 0 to 4, FinalizeMark through CleanseMarkEvent.
/// </summary>
public enum ECupidResetMarkReason : byte
{
	FinalizeMark,
	KilledDuringMark,
	InvalidMarkEvent,
	RemoveMarkEvent,
	CleanseMarkEvent
}
