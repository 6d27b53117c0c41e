namespace Handlers
{
    /// <summary>
    /// The session data fetched for the player's lobby: the party (Steam lobby) it belongs to.
    /// </summary>
    public static class RetrieveSessionInformation
    {
        public class LobbyData
        {
            /// <summary>The Steam id of the party's lobby (0 when not in a party).</summary>
            public ulong PartyId;
        }

        public static LobbyData fetchedLobbyData = new LobbyData();
    }
}
