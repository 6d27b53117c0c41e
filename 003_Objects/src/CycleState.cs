/// <summary>
/// Stored as a byte; the implicit values are Day 0, Night 1 and Evening 2.
/// </summary>
public enum CycleState : byte
{
	Day,
	Night,
	Evening
}
