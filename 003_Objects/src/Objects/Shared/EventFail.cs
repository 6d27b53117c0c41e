/*
 * Turns join-failure error keys into readable messages. Each key constant is paired with a message
 * constant, and GetErrorMessageFromKey switches on the key to pick the matching message. A new
 * failure therefore needs both constants and a case in that switch.
 */
namespace Objects.Shared
{
    [System.Serializable]
    public static class EventFail
    {
        #region Constants

        public enum EventFailReason : byte
        {
            None, Banned, Blocked
        }
       
        public const string PermaBanned_Ex_Key = "FAIL_JOIN_ERROR_PERMA_BAN";
        public const string PermaBanned_Ex = "Unable to join: Blocked from joining this room";
        
        public const string DisabledSpectators_Ex_Key = "FAIL_JOIN_ERROR_SPECTATORS_DISABLED";
        public const string DisabledSpectators_Ex = "Unable to join: Spectators Disabled for this game";
        
        public const string BlockedPlayer_Ex_Key = "FAIL_JOIN_ERROR_BLOCKED_PLAYER";
        public const string BlockedPlayer_Ex = "Unable to join: Blocked";

        public const string SuperBanned_Ex_Key = "FAIL_JOIN_ERROR_SUPER_BAN";
        public const string SuperBanned_Ex = "Unable to play game: Super Banned";

        #endregion

        /// <summary>
        /// Gets the error message from the key provided.
        /// </summary>
        /// <param name="errorKey"></param>
        /// <returns></returns>
        public static string GetErrorMessageFromKey(string errorKey)
        {
            // Starting from the key means an unknown key comes back unchanged, e.g. "OTHER_KEY"
            // returns "OTHER_KEY". A null key matches no case and returns null.
            var message = errorKey;

            switch (errorKey)
            {
                case PermaBanned_Ex_Key: message = PermaBanned_Ex; break;
                case DisabledSpectators_Ex_Key: message = DisabledSpectators_Ex; break;
                case BlockedPlayer_Ex_Key: message = BlockedPlayer_Ex; break;
                case SuperBanned_Ex_Key: message = SuperBanned_Ex; break;
            }
            
            return message;
        }
    }
}
