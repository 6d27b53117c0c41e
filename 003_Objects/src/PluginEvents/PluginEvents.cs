/*
 * Defines byte-sized enumerations that label events: EEventType names a category, and each
 * category has a like-named enum listing its specific events. A category value paired with a
 * member of the matching enum therefore identifies one event. Only EEventType sets explicit
 * numbers. Every other enum numbers its members implicitly from 0 in declaration order.
 */
namespace PluginEvents
{
    /// <summary>
    /// Values run from 1 to 9, so 0 is not a named category, even though default(EEventType) is 0.
    /// </summary>
    public enum EEventType : byte
    {
        Global = 1,
        Achievement = 2,
        Game = 3,
        GameMode = 4,
        Map = 5,
        Player = 6,
        PlayerRole = 7,
        Communication = 8,
        MiniGame = 9,
        /// <summary>
        /// COUNT takes the next implicit value, 10. That is one past the highest category, not the
        /// number of categories, which is 9. An array of length COUNT indexed by category leaves
        /// slot 0 unused.
        /// </summary>
        COUNT
    }

	/// <summary>
	/// Members get implicit values 0 through 8 in declaration order. Inserting or reordering a
	/// member renumbers every member after it.
	/// </summary>
	public enum EGlobalEvent : byte
	{
        ADMIN_MAKE,
        CREATOR_MAKE,
        ADMIN_VOICE_BAN,
        ADMIN_SUPER_BAN,
        MASTER_TRANSFER,
        MISC_BUG_REPORT_SEND,
        MISC_IMAGES_EVALUATE,
        MISC_ACK_REGISTER,
        MISC_REFRESH_GOOSE_SHOP
    }

    public enum EAchievementEvent : byte
    {
        TASK,
        GENERIC
    }

    /// <summary>
    /// Blank lines only group related members, and numbering continues across them. KICK_PLAYER is
    /// 0, START_GAME_ASK is 18 and PLAYER_COSMETICS_UPDATE is 46.
    /// </summary>
    public enum EGameEvent : byte
    {
        KICK_PLAYER,
        KICK_PLAYER_AFK,
        SEND_DEBUG_SETTINGS,
        SEND_DEBUG_SABOTAGE_CONFIG,

        LOBBY_CHANGE_ROOM_NOTIFY_OTHERS,
        LOBBY_CHANGE_ROOM,
        LOBBY_SETTINGS_UPDATE,
        LOBBY_PLAYER_PROPERTIES_UPDATE,
        LOBBY_SET_ALLOW_STATE,
        LOBBY_CHANGE_GAMEMODE,

        DRAFT_SEND_ORDER,
        DRAFT_CHOOSE,
        DRAFT_TURN,
        DRAFT_DISCONNECT,
        DRAFT_FAIL,
        DRAFT_DATA,
        DRAFT_RECONNECT,
        DRAFT_BAN_ROLES,

        START_GAME_ASK,
        START_GAME_FORCE,
        START_GAME_DRAFT,
        START_GAME,
        START_GAME_SERVER_ABORT_GAME,

        RECONNECTION_RESEND_DATA,

        IN_GAME_EMERGENCY,
        IN_GAME_SABOTAGE,
        IN_GAME_REPORT,
        IN_GAME_AI,
        IN_GAME_PLACE_BODY,
        IN_GAME_REMOVE_BODY,
        IN_GAME_BODY_CHANGE_OWNER,
        IN_GAME_SPECTATOR_INFO,
        IN_GAME_SPECTATOR_STATE,
        IN_GAME_SPECTATE_NEXT,

        MEETING_VOTE,
        MEETING_VOTE_REJECT,
        MEETING_VOTE_RECEIVE,
        MEETING_VOTE_PROCEEDING_STATE,

        END_GAME,
        END_GAME_SET_IN_ENDING_SCREEN,
        END_GAME_RESET_MID_SPECTATORS,
        END_GAME_SUMMARY,
        END_GAME_BATTLE_PASS_CLAIM,

        ROOM_PARDON_KICKED_PLAYERS,
        ROOM_ADD_PLAYER_TO_BLOCK_LIST,
        ROOM_REMOVE_PLAYER_FROM_BLOCK_LIST,

        PLAYER_COSMETICS_UPDATE
    }

	/// <summary>
	/// COMMON_DECREASE_TIMER takes 0, and the named modes follow from 1 (CLASSIC) to 13 (TUTORIAL).
	/// </summary>
	public enum EGameModeEvent : byte
    {
        COMMON_DECREASE_TIMER,
        CLASSIC,
        CORRUPTION,
        DINE_AND_DASH,
        DRAFT,
        FOWL_PLAY,
        GOOSE_HUNT,
        HANGING_OUT,
        HOOT_AND_SEEK,
        TASK_FARMING,
        TASTES_LIKE_CHICKEN,
        TRICK_OR_TREAT,
        SANDBOX,
        TUTORIAL
    }

    public enum EMapEvent : byte
    {
        COMMON_MAP_SKIN_CHANGE,
        COMMON_MAP_AREAS_SETUP,
        COMMON_EFFECT_ANIMATED,
        COMMON_TELEPORT,
        TASK_TASKBAR_UPDATE,
        TASK_CONNECT,
        TASK_ASSIGN,
        TASK_TIMER_ASSIGN,
        TASK_UNASSIGN,
        TASK_UPDATE,
        TASK_COMPLETE,
        TASK_COMPLETED,
        ENABLE_TASKS,
        TASK_SPECIFIC_CAMERAS,
        TASK_SPECIFIC_BROADCAST,
        DOOR_OPEN,
        DOOR_CLOSE,
        AIRLOCK_INNER_DOOR_OPEN,
        AIRLOCK_INNER_DOOR_CLOSE,
        AIRLOCK_OUTER_DOOR_OPEN,
        AIRLOCK_OUTER_DOOR_CLOSE,
        DAY_AND_NIGHT_CYCLE,
        TELEPORT_PLAYER,
        KEY_SPAWN,
        KEY_PICK_UP,
        GOD_FEED,
        GOD_SET,
        FOOD_CREATE,
        FOOD_PICK_UP,
        TORCH_LIGHT,
        BRIDGE_DROP,
        SACRIFICE_BELL_SPAWN,
        SACRIFICE_BELL_PICK_UP,

        /// <summary>
        /// The map-named members start at 33, after the 33 shared members numbered 0 to 32. A
        /// member added anywhere above this line shifts all of them.
        /// </summary>
        ANCIENT_SANDS,
        BASEMENT,
        BLACK_SWAN,
        BLOODHAVEN,
        CARNIVAL,
        EAGLETON,
        GODZILLA,
        GOOSE_CHAPEL,
        JUNGLE_TEMPLE,
        LOUNGE,
        MALL,
        MALLARD_MANOR,
        MOTHER_GOOSE,
        NEXUS_COLONY,

        EVENT_PICKUP_CREATE,
        EVENT_PICKUP_COLLECT,
        EVENT_PICKUP_RESPAWN,
        EVENT_PICKUP_RESET_EFFECT,

        /// <summary>
        /// These take 51 to 53 even though they share prefixes with the first group, because
        /// position, not prefix, sets the value.
        /// </summary>
        COMMON_MAP_LOADED,
        MAP_FEATURE_ENABLE,
        MAP_FEATURE_DISABLE
    }

    /// <summary>
    /// The byte base type caps each enum at 256 distinct values, from 0 to 255. The trailing comma
    /// after the last member is legal and adds no member.
    /// </summary>
    public enum EPlayerEvent : byte
    {
        MISC_GENERATE_RANDOM_SPAWN,
        MISC_FART,
        MISC_SOUND,
        ACTIVE_PLAYER_BUTTON,
        CHANGE_PLAYER_ROLE,
        SYNC_PLAYER_ROLE,
        TEAM_CHANGE,
        KILL,
        KILL_SPECIAL,
        VENT_ENTER,
        VENT_EXIT,
        VENT_EXIT_FORCE,
        TRACK_ON_MAP,
        REMOVE_TRACK_ON_MAP,
        SPECIAL_PRECURSOR,
        SMOOTH_MOVE,
        CHANGE_CURRENT_ROOM,
        CHANGE_CURRENT_DIMENSION,
    }

    public enum ECommunicationEvent : byte
    {
        TEXT_CHAT_MESSAGE,
        TEXT_STT_CHAT_MESSAGE,
        VOICE_IS_CHATTING,
        VOICE_TESTING_MIC,
        VOICE_EVENT,
        VOICE_SUPER_SPEAKER_TOGGLE,
        VOICE_SUPER_SPEAKER,
        VOICE_SUPER_LISTENER_TOGGLE,
        VOICE_SUPER_LISTENER,
        BAN_NOTIFY_MOD_VOICE,
        BAN_NOTIFY_BEHAVIOR_VOICE
    }
	
	public enum EMiniGameEvent : byte
	{
	    CARD_GAME_VALIDATE,
        CARD_GAME_PROCESS
	}
}
