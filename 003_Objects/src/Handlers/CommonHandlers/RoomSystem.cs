using System.Collections.Generic;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The room's players as the room list sent them, and the players sent to the virtual stump
    /// (the waiting area kicked players go to).
    /// </summary>
    public static class RoomSystem
    {
        /// <summary>A player of the room list.</summary>
        public class RoomPlayerData
        {
            public string userID;
            public string nickname;
            public int actorNumber;
        }

        public static RoomPlayerData[] ReceivedRoomList = new RoomPlayerData[0];

        private static readonly HashSet<string> virtualStumpPlayers = new HashSet<string>();

        public static bool IsPlayerInVirtualStump(string userId) => userId != null && virtualStumpPlayers.Contains(userId);

        public static void VirtualStumpPlayer(string userId) => virtualStumpPlayers.Add(userId);

        public static void UnVirtualStumpPlayer(string userId) => virtualStumpPlayers.Remove(userId);
    }

    /// <summary>The custom map loaded in the room.</summary>
    public static class CustomMapManager
    {
        /// <summary>Whether the world is darkened for the custom map.</summary>
        public static bool darkenWorld;

        /// <summary>The id of the mod whose map is loaded (null when none is).</summary>
        public static string loadedMapModId;

        public static void UnloadMap()
        {
            loadedMapModId = null;
            darkenWorld = false;
        }
    }
}
