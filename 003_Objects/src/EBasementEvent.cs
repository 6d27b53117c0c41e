/// <summary>
/// Byte-backed event kind whose single value, TELEPORT_EFFECT, is 0.
/// </summary>
public enum EBasementEvent : byte
{
	TELEPORT_EFFECT
}
