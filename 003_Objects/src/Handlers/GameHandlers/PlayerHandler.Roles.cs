using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers
{
    public partial class PlayerHandler
    {
        /// <summary>This client's player.</summary>
        public PlayableEntity localPlayer => PlayableEntity.Instance;

        /// <summary>The living entities (players, and the AI's such as the sandbox's dummy; not the local player) within range of the local player that the predicate accepts.</summary>
        public static List<PlayableEntity> GetTargetsInRange(float range, Func<PlayableEntity, bool> predicate)
        {
            var local = PlayableEntity.Instance;
            if (local == null) return new List<PlayableEntity>();
            return UnityEngine.Object.FindObjectsOfType<PlayableEntity>()
                .Where(p => p != local && p.IsAlive)
                .Where(p => Vector2.Distance(p.transform.position, local.transform.position) <= range)
                .Where(p => predicate == null || predicate(p)).ToList();
        }

        /// <summary>The body nearest to the local player within range that the predicate accepts; false when none.</summary>
        public static bool GetNearestBody(float range, out BodyHandler body, Func<BodyHandler, bool> predicate = null)
        {
            body = null;
            var local = PlayableEntity.Instance;
            if (local == null) return false;
            body = UnityEngine.Object.FindObjectsOfType<BodyHandler>()
                .Where(b => Vector2.Distance(b.transform.position, local.transform.position) <= range)
                .Where(b => predicate == null || predicate(b))
                .OrderBy(b => Vector2.Distance(b.transform.position, local.transform.position))
                .FirstOrDefault();
            return body != null;
        }
    }
}
