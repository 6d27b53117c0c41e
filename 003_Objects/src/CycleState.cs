/// <summary>
/// Stored as a byte; the implicit values are Day 0 and Night 1.
/// </summary>
public enum CycleState : byte
{
	Day,
	Night
}
