using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>The session's entities by key (the playable list), as the decoys look them up.</summary>
    public class SessionEntities
    {
        public bool TryGetValue(string key, out PlayableEntity entity)
        {
            entity = null;
            return key != null && PlayableEntity.PlayableEntities.TryGetValue(key, out entity);
        }

        /// <summary>The entity with that key when it is of the asked type; null otherwise.</summary>
        public T GetPlayer<T>(string key) where T : PlayableEntity =>
            TryGetValue(key, out PlayableEntity entity) ? entity as T : null;
    }

    public partial class PlayersManager
    {
        /// <summary>Whether AI entities are only simulated (no player can control a decoy).</summary>
        public static bool debug_simulateAI;

        /// <summary>Whether the match plays hide and seek (decoys can be taken over).</summary>
        public static bool hideAndSeek;

        public readonly SessionEntities Entities = new SessionEntities();

        /// <summary>The local player's controller.</summary>
        public PlayerController Player => PlayerController.Instance;

        /// <summary>The camera that follows the local player.</summary>
        public Camera PlayerCamera => Camera.main;

        /// <summary>The key of the listed entity owned by the given actor (a number, or a user id).</summary>
        public string GetPlayerByActorId(string actorId)
        {
            foreach (PlayableEntity entity in PlayableEntity.PlayableEntities.Values)
            {
                if (entity != null && (entity.UserID == actorId || entity.GetActorNumber().ToString() == actorId))
                    return entity.Key;
            }
            return null;
        }
    }
}
