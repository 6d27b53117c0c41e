/*
 * Static holder of reconnection constants (result codes, operation and event bytes, room key
 * strings) plus one shared, mutable buffered room name.
 */
using System;
namespace Assets.Scripts.Managers.ConnectionManagers
{
    public static class ReconnectionManager
    {
        [Obsolete]
        private const string OldRoomKey = "ggdOldRoomLegacy";
        private const string OldRoomKeyNew = "ggdOldRoomNew";
        private const int Succeeded = 0;
        private const int CannotJoin = 32749;
        private const int CannotRejoin = 32748;
        private const byte JoinOperation = 226;
        private const byte JoinEvent = 255;
        private const byte RecallEvent = 214;
        private const byte RefreshEvent = 223;
        /// <summary>
        /// Static and writable, so all callers share and can replace one value.
        /// </summary>
        public static string BufferedRoomName;
    }
}
