namespace Managers.GameManagers
{
	/// <summary>
	/// The shared timers of a room that TimerManager reads, each kept as a start timestamp.
	/// </summary>
	public enum ETimerName : byte
	{
		GAMEMODE_START_TIME,
		UNITY_TIMER,
		GAMEPLAY_ELAPSED_TIME,
		LOBBY_TIMER,
		UNIVERSAL_TIME,
		LAST_SABOTAGE_TIME,
		LAST_DOOR_SABOTAGE_TIME,
		LAST_NON_DOOR_SABOTAGE_TIME,
		LAST_SACRIFICE_SABOTAGE_TIME,
		LAST_LOCUST_SABOTAGE_TIME,
		LAST_HNS_MOVEMENT_TIME,
		LAST_HNS_REROLL_TIME,
		MEETING_OPENING_COUNTDOWN_END_TIME,
		MEETING_DISCUSSION_END_TIME,
		MEETING_VOTING_END_TIME,
		FALCON_COOLDOWN_END_TIME,
		SURVIVALIST_COOLDOWN_END_TIME,
		RAVEN_COOLDOWN_END_TIME,
		HAWK_COOLDOWN_END_TIME,
		CUCKOO_COOLDOWN_END_TIME
	}

	/// <summary>
	/// Room-wide values kept in the room's custom properties.
	/// </summary>
	public enum ENetworkingEvents : byte
	{
		TimersEvent
	}

	public static class ENetworkingEventsExtensions
	{
		/// <summary>
		/// The room property key the value is kept under.
		/// </summary>
		public static string Format(this ENetworkingEvents _event) => _event.ToString();
	}
}
