using System.Collections.Generic;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The wireframes the players pick before a game: how many of each selectable kind may be
    /// taken ("scp" + role number), the ones picked, and whether they are spawned.
    /// </summary>
    public static class WireframeHandler
    {
        public static readonly Dictionary<string, int> SelectableScpConfigs = new Dictionary<string, int>();

        /// <summary>The names of the wireframes picked; null before the pick starts.</summary>
        public static List<string> CurrentlySelectedWireframeNames;

        public static bool AreScpsSpawned;
    }
}
