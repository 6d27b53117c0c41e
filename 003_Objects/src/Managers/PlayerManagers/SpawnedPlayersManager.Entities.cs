/*
 * Keeps the spawned entity handles in two lists, one per side, and offers them as one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.PlayerManagers
{
    public partial class SpawnedPlayersManager
    {
        /// <summary>
        /// The spawned players' entities, by side.
        /// </summary>
        public List<PlayableEntityHandle> geeseEntities = new();
        public List<PlayableEntityHandle> saintsEntities = new();

        /// <summary>
        /// Geese come first, then saints; Concat is lazy, so changes made to either list before
        /// enumeration show up.
        /// </summary>
        public IEnumerable<PlayableEntityHandle> GetPlayerEntities() => geeseEntities.Concat(saintsEntities);
    }
}
