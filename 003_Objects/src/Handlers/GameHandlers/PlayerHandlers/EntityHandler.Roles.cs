using System;
using System.Collections.Generic;
using System.Linq;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public static partial class EntityHandler
    {
        /// <summary>Raised when an entity comes back into play (aware again).</summary>
        public static event Action<PlayableEntity> OnResurrection;

        /// <summary>Every entity in the match, by user id.</summary>
        public static Dictionary<string, PlayableEntity> Entities => PlayableEntity.PlayableEntities;

        /// <summary>This client's player.</summary>
        public static PlayableEntity GetPlayer() => PlayableEntity.Instance;

        /// <summary>The entity of that user id; null when none.</summary>
        public static PlayableEntity GetEntityById(string userId) =>
            userId != null && PlayableEntity.TryGetEntity(userId, out PlayableEntity entity) ? entity : null;

        public static List<PlayableEntity> GetAlivePlayers() => Entities.Values.Where(e => e != null && e.IsAlive).ToList();

        public static List<PlayableEntity> GetDeadPlayers() => Entities.Values.Where(e => e != null && e.IsDead).ToList();

        /// <summary>The entity comes back into play: it is aware again.</summary>
        public static void TriggerOnResurrection(PlayableEntity entity)
        {
            if (entity == null) return;
            entity.IsAware = true;
            OnResurrection?.Invoke(entity);
        }
    }
}
