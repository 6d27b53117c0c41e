using System.Collections.Generic;

namespace Interactive
{
    /// <summary>
    /// The players' input: which input map each player uses.
    /// </summary>
    public static partial class beat
    {
        /// <summary>
        /// The input map of each player, by the map the player was on.
        /// </summary>
        public class PlayersInput
        {
            public readonly Dictionary<string, string> activeMaps = new Dictionary<string, string>();

            /// <summary>Switches the players on the current map to the given map.</summary>
            public void set_active(string currentMap, string mapToUse) => activeMaps[currentMap] = mapToUse;
        }

        public static readonly PlayersInput usePlayers = new PlayersInput();
    }
}
