/*
 * Describes a friend's room state: the room code, language, map name, and whether joining is
 * denied.
 */
using System;

namespace Objects
{
    [Serializable]
    public class FriendMetaData
    {
        public string roomCode;
        public string roomLanguage;
        public string mapName;
        public bool denyRoomJoin;

        // Constructor
        public FriendMetaData(string RoomCode, string RoomLanguage, string MapName,
            bool DenyRoomJoin)
        {
            roomCode = RoomCode;
            roomLanguage = RoomLanguage;
            mapName = MapName;
            denyRoomJoin = DenyRoomJoin;
        }

        /// <summary>
        /// The parameterless constructor sets every string to an empty string rather than null and
        /// leaves joining allowed, so a default instance has no null string fields.
        /// </summary>
        public FriendMetaData()
        {
            roomCode = "";
            roomLanguage = "";
            mapName = "";
            denyRoomJoin = false;
        }
    }
}
