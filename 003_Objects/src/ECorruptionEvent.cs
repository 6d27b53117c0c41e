/// <summary>
/// Byte-backed event kinds numbered 0 to 4, PICK_UP_ARTIFACT through CORRUPTION_STATE_CHANGE.
/// </summary>
public enum ECorruptionEvent : byte
{
	PICK_UP_ARTIFACT,
	CREATE_ARTIFACTS,
	RESPAWN_ARTIFACT,
	SPAWN_DYNAMIC_ARTIFACT,
	CORRUPTION_STATE_CHANGE
}
