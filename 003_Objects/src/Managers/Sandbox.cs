using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The sandbox's entities: every playable entity by its unique id (its place in the list), the
    /// entities kept through a role swap, and placing an entity in the sandbox.
    /// </summary>
    public static class Sandbox
    {
        private static readonly HashSet<(string name, RoleType type)> keptEntities = new HashSet<(string, RoleType)>();

        /// <summary>Every playable entity, in the order they joined; an entity's unique id is its place here.</summary>
        public static List<PlayableEntity> AllPlayableEntities => PlayableEntity.PlayableEntities.Values.Where(p => p != null).ToList();

        /// <summary>The entity of that unique id (null when there is none).</summary>
        public static PlayableEntity GetEntityFromUniqueId(int uniqueId)
        {
            List<PlayableEntity> all = AllPlayableEntities;
            return uniqueId >= 0 && uniqueId < all.Count ? all[uniqueId] : null;
        }

        /// <summary>The player of that unique id (null when that id is no player).</summary>
        public static PlayerController FindPlayerFromUniqueId(int uniqueId) => GetEntityFromUniqueId(uniqueId) as PlayerController;

        /// <summary>Whether this machine has a local entity.</summary>
        public static bool CheckIfLocalAndGetEntity() => PlayableEntity.Instance != null;

        /// <summary>The entity of that name and kind is kept in the sandbox (not disabled with the others).</summary>
        public static void BypassDisableLock(string name, RoleType type) => keptEntities.Add((name, type));

        /// <summary>The entity of that name and kind is no longer kept.</summary>
        public static void BypassEnableLock(string name, RoleType type) => keptEntities.Remove((name, type));

        /// <summary>Puts the entity in the sandbox where it stands: it is active, and that place becomes its place on the grid.</summary>
        public static void PlaceEntityWithinTheSandbox(PlayableEntity entity)
        {
            entity.gameObject.SetActive(true);
            if (entity.LocationOnGrid == null)
                entity.LocationOnGrid = new GameObject(entity.name + " LocationOnGrid").transform;
            entity.LocationOnGrid.position = entity.transform.position;
        }
    }
}
