/// <summary>
/// Byte-backed event codes for moving the shuttle, teleporter damage and decontamination.
/// </summary>
public enum ENexusColonyEvent : byte
{
	SHUTTLE_MOVE,
	TELEPORTER_DAMAGE,
	DECONTAMINATE
}
