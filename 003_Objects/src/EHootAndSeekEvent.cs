/// <summary>
/// Byte-backed event codes for player setup and respawns, the crosshair, the sensor, and the owl
/// and spotter abilities.
/// </summary>
public enum EHootAndSeekEvent : byte
{
	SETUP_PLAYERS,
	RESET_PLAYERS,
	RESPAWN_PLAYER_TIMER_START,
	RESPAWN_PLAYER,
	RESPAWN_PLAYER_TIMER_STOP,
	CROSSHAIR_TOGGLE,
	CROSSHAIR_MOVE,
	SENSOR_FEEDBACK,
	OWL_RESET_ABILITIES,
	OWL_PICKPOCKET,
	SPOTTER_ABILITY
}
