/// <summary>
/// Byte-backed; member order fixes the numeric value, so reordering changes what is stored or sent.
/// </summary>
public enum DemonHunterKillState : byte
{
	WaitingCapacity,
	HasCapacity,
	UsedCapacity,
	/// <summary>The demon hunter's normal bloodlust, drawn as 1 (0 is the light one).</summary>
	Normal = HasCapacity
}
