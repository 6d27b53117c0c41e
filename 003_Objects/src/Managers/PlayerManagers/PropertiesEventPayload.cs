using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Managers.PlayerManagers
{
    /// <summary>
    /// A player's changed properties as one event's content: whose they are and the properties.
    /// </summary>
    public class PropertiesEventPayload
    {
        private const string PlayerIdKey = "id", PropertiesKey = "props";

        public string PlayerId;
        public Dictionary<string, string> Properties;

        public PropertiesEventPayload(string playerId, Dictionary<string, string> properties)
        {
            PlayerId = playerId;
            Properties = properties;
        }

        public Hashtable ToHashtable() => new Hashtable { [PlayerIdKey] = PlayerId, [PropertiesKey] = Properties.ToHashtable() };

        /// <summary>Reads an event's content; false when it isn't a properties payload.</summary>
        public static bool TryParse(Hashtable content, out PropertiesEventPayload payload)
        {
            payload = null;
            if (content[PlayerIdKey] is not string playerId || content[PropertiesKey] is not Hashtable table) return false;
            var properties = new Dictionary<string, string>();
            foreach (var entry in table) properties[entry.Key.ToString()] = entry.Value as string;
            payload = new PropertiesEventPayload(playerId, properties);
            return true;
        }
    }
}
