/// <summary>
/// Byte-backed event kinds: SYNC_DESERT_BOAT 0, SET_SANDSTORM_ACTIVE 1, UPDATE_FIRE_INFO 2.
/// </summary>
public enum EAncientSandsEvent : byte
{
	SYNC_DESERT_BOAT,
	SET_SANDSTORM_ACTIVE,
	UPDATE_FIRE_INFO
}
