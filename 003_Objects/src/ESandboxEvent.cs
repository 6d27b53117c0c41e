/// <summary>
/// Byte-backed codes for sandbox actions on the map, entities, meetings and roles, numbered 0 to
/// 24; inserting a value partway through the list shifts the code of every value after it.
/// </summary>
public enum ESandboxEvent : byte
{
	RESET_MAP,
	CALL_MEETING,
	SPAWN_DUMMY_GOOSE,
	TOGGLE_MAP_FEATURE,
	RESPAWN_ALL_ENTITIES,
	TELEPORT_ALL_ENTITIES,
	REFRESH_ALL_TASKS,
	TOGGLE_SIMULATE_MATCH_CONDITION,
	SET_SABOTAGE_ASSIGNABLE,
	TELEPORT_ENTITY,
	RESET_ENTITY,
	CONTROL_DUMMY_ENTITY,
	STOP_CONTROL_DUMMY_ENTITY,
	SWAP_TO_ENTITY,
	SWAP_ENTITY_COSMETICS,
	CHANGE_ROLE,
	RESPAWN_ENTITY,
	KILL_ENTITY,
	REMOVE_ENTITY_FROM_GAME,
	MEETING_SKIP_PHASE,
	MEETING_SKIP_ALL,
	MEETING_SELF_VOTE,
	MEETING_TOGGLE_TIMER,
	GODZILLA_DESTROY_BUILDING,
	CARNIVAL_APPLY_WHEEL_EFFECT
}
