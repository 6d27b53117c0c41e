/// <summary>
/// Byte-backed event codes for Godzilla attacks and warnings, building destruction, and spawning or
/// picking up litter.
/// </summary>
public enum EGodzillaEvent : byte
{
	GODZILLA_START_ATTACK,
	GODZILLA_START_ATTACK_WARNING,
	GODZILLA_DESTROY_BUILDING,
	SPAWN_LITTER,
	PICKUP_LITTER
}
