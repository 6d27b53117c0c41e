using System.Linq;
using Managers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// Extends a map's teleporters: the arrival spot is spread over the pad, and the teleporter list
    /// tells which ones the local player can reach and how far they are.
    /// </summary>
    public class TeleporterMapExtentionsionMapFeature : MapFeature
    {
        /// <summary>How far from a pad's centre a player may arrive.</summary>
        public const float TELEPORTER_RADIUS = 0.5f;

        [SerializeField] private TeleportLocationInfo[] teleportLocations = new TeleportLocationInfo[0];

        /// <summary>A random point on the pad centred at the location.</summary>
        public static Vector3 RandomPointInTeleporter(Vector3 center) =>
            center + (Vector3)(Random.insideUnitCircle * TELEPORTER_RADIUS);

        /// <summary>
        /// The teleporters, nearest first: each is reachable when it is in the local player's
        /// dimension, and its distance is measured from the local player.
        /// </summary>
        public TeleportLocationInfo[] GetTeleportLocationInfosExtended()
        {
            var player = PlayerManager.LocalEntity;
            foreach (var info in teleportLocations)
            {
                info.HasAccess = player == null || player.CurrentMapDimension == info.teleporterDimension;
                info.Distance = player == null ? 0f : Vector2.Distance(player.transform.position, info.position);
            }
            return teleportLocations.OrderBy(x => x.Distance).ToArray();
        }
    }
}
