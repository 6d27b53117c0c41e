using System.Collections.Generic;
using System.Linq;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The kinds of entities a player lookup covers: any entity, or the players on a team (not spectators).</summary>
    public enum EntityMapTypes
    {
        Any,
        Teamers
    }

    /// <summary>Looks up the playable entities by user id and kind.</summary>
    public static class PlayerMappings
    {
        /// <summary>The entity with the user id, if it is of the kind (and alive, unless the dead count too).</summary>
        public static bool TryGetPlayerEntity(string userId, out PlayableEntity entity, EntityMapTypes types, bool includeDead)
        {
            if (userId != null && PlayableEntity.PlayableEntities.TryGetValue(userId, out entity) && IsOfKind(entity, types) && (includeDead || entity.IsAlive))
                return true;
            entity = null;
            return false;
        }

        /// <summary>Every entity of the kind.</summary>
        public static IEnumerable<PlayableEntity> PlayerEntities(EntityMapTypes types) =>
            PlayableEntity.PlayableEntities.Values.Where(entity => IsOfKind(entity, types));

        private static bool IsOfKind(PlayableEntity entity, EntityMapTypes types) =>
            entity != null && (types == EntityMapTypes.Any || !entity.IsSpectator);
    }
}
