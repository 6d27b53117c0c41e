using System.Collections.Generic;
using GameAnalyticsSDK;

namespace Handlers.GameHandlers
{
    public partial class AnalyticsHandler
    {
        // The design events of the room filters and the matchmaking, and their fields and values.
        public const string FEATURE_FILTERS_USED = "feature:filters_used";
        public const string MATCHMAKING_INIT = "matchmaking:init";
        public const string MATCHMAKING_ROOM = "matchmaking:room";
        public const string MATCHMAKING_USER_RESP = "matchmaking:user_response";
        public const string eventid_region = "region";
        public const string eventid_gamemode = "gamemode";
        public const string eventid_device = "device";
        public const string eventid_levelgate = "levelgate";
        public const string eventid_mature = "mature";
        public const string eventid_roomId = "room_id";
        public const string eventid_roomregion = "room_region";
        public const string eventid_hostid = "host_id";
        public const string eventid_joineeids = "joinee_ids";
        public const string eventid_enter_filters = "enter_filters";
        public const string filter_found_result = "found_result";
        public const string filter_nothing_found = "nothing_found";

        /// <summary>Sends a design event: its id (with the value after a colon when given) and its fields.</summary>
        public void AddDesignEvent(string eventId, Dictionary<string, object> fields, string value = null)
        {
            string id = value == null ? eventId : eventId + ":" + value;
            if (fields == null) GameAnalytics.NewDesignEvent(id);
            else GameAnalytics.NewDesignEvent(id, fields);
        }
    }
}
