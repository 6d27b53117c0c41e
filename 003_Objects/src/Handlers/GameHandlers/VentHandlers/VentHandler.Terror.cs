using System.Collections.Generic;

namespace Handlers.GameHandlers.VentHandlers
{
    public partial class VentHandler
    {
        /// <summary>
        /// The terror tanks seen from the vent, by the user id of the player in each: a player in
        /// one can't be killed from the vent.
        /// </summary>
        public readonly Dictionary<string, PlayerHandlers.PlayableEntity> visibleTerrorTanks = new Dictionary<string, PlayerHandlers.PlayableEntity>();
    }
}
