using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Objects.PlayerRoles.HootAndSeek;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The map's fog as the hide-and-seek roles use it: the players a query shows under its tag,
    /// the effects played on the map, and the dead players' objects.
    /// </summary>
    public partial class MapController
    {
        /// <summary>The players each tag's query shows through the fog.</summary>
        public class VisibilitySystem
        {
            public readonly Dictionary<string, HashSet<EntityControllerBase>> visibleByTag = new Dictionary<string, HashSet<EntityControllerBase>>();

            public void ResetVisibilityQueryForTag(string tag) => visibleByTag.Remove(tag);
        }

        public class Fog
        {
            public readonly VisibilitySystem UnitVisibilitySystem = new VisibilitySystem();
        }

        private static readonly MapController fallback = new MapController();

        /// <summary>The controller of the map in play, else one of its own (no game manager).</summary>
        public static MapController Current => Instance ?? fallback;

        public readonly Fog FogObject = new Fog();

        /// <summary>The objects the dead players left on the map, by type and user id.</summary>
        public readonly List<(byte type, string id)> DeadPlayerObjects = new List<(byte, string)>();

        /// <summary>
        /// Shows through the fog, under the tag, the players within the range of the centre the
        /// filter keeps; then calls done.
        /// </summary>
        public void SetVisibilityOnRangeWithTag(Vector3 center, string tag, EntityControllerBase owner, Func<MapObject, bool> filter, float range, Action done) =>
            SetVisibilityOnRangeWithTag(new[] { center }, tag, owner, filter, range, done);

        public void SetVisibilityOnRangeWithTag(Vector3[] centers, string tag, EntityControllerBase owner, Func<MapObject, bool> filter, float range, Action done,
            PlayerManager.ELayerMask layer = PlayerManager.ELayerMask.Default, bool _enableCulling = true)
        {
            if (!FogObject.UnitVisibilitySystem.visibleByTag.TryGetValue(tag, out var visible))
                FogObject.UnitVisibilitySystem.visibleByTag[tag] = visible = new HashSet<EntityControllerBase>();
            foreach (var entity in PlayableEntity.PlayableEntities.Values.Where(e => e != null && e != owner))
            {
                if (!centers.Any(c => Vector3.Distance(c, entity.transform.position) <= range)) continue;
                if (filter == null || filter(new MapPlayer(entity))) visible.Add(entity);
            }
            done?.Invoke();
        }

        /// <summary>Plays the effect on the entity.</summary>
        public void CreateMapEffectFX(string effect, EntityControllerBase at) =>
            CreateMapEffectFX(effect, at != null ? at.transform.position : Vector3.zero, at);

        /// <summary>Plays the effect at the position (for the owner given).</summary>
        public void CreateMapEffectFX(string effect, Vector3 position, EntityControllerBase owner)
        {
            var built = PrefabBuilder.Instance.Build(effect, true);
            if (built != null) built.transform.position = position;
        }

        /// <summary>Plays the hit effect on the player of that network id.</summary>
        public void CreateMapEffectAndFXOnMapPlayer(int playerNetworkId)
        {
            var player = PlayableEntity.PlayableEntities.Values.FirstOrDefault(e => e != null && e.PlayerNetworkId == playerNetworkId);
            if (player != null) CreateMapEffectFX("PixelHitFX", player);
        }

        public void CreateMapObjectFromDeadPlayer(byte type, string userId) => DeadPlayerObjects.Add((type, userId));
    }
}
