using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;

namespace Managers.PlayerManagers
{
    /// <summary>The properties manager's conversions of the property tables.</summary>
    public static class PropertyExtensions
    {
        public static Hashtable ToHashtable(this Dictionary<string, string> properties)
        {
            var table = new Hashtable();
            foreach ((string key, string value) in properties) table[key] = value;
            return table;
        }

        /// <summary>
        /// Keeps the unused slots as empty values (a null would remove the key, ending the slots
        /// read before it), and sets whether the player is sanctioned on reconnecting.
        /// </summary>
        public static Hashtable ClearUnused(this Hashtable table, bool sanctionOnReconnect)
        {
            foreach (object key in table.Keys.ToList())
                if (table[key] == null) table[key] = "";
            table[Key.P_SANCTIONONRECONNECT] = sanctionOnReconnect;
            return table;
        }

        /// <summary>The room's player with that user id, or null.</summary>
        public static Player GetPlayer(this Room room, string userId) =>
            room.Players.Values.FirstOrDefault(player => player.UserId == userId);
    }
}
