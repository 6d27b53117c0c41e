/// <summary>
/// Byte-backed; member order fixes the numeric value, so reordering changes what is stored or sent.
/// </summary>
public enum DemonHunterKillState : byte
{
	WaitingCapacity,
	HasCapacity,
	UsedCapacity
}
