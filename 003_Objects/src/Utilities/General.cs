using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utilities
{
    /// <summary>General lookups of the game's scenes and lists.</summary>
    public static class General
    {
        /// <summary>
        /// The places of the scene's nav points (objects tagged NavPoint) that lie in no safe zone
        /// (the 2D colliders of objects tagged SafeZone).
        /// </summary>
        public static List<Vector3> GetAllNavPointsNotInSafeZones()
        {
            Collider2D[] safeZones = GameObject.FindGameObjectsWithTag("SafeZone")
                .SelectMany(zone => zone.GetComponents<Collider2D>()).ToArray();
            return GameObject.FindGameObjectsWithTag("NavPoint")
                .Select(point => point.transform.position)
                .Where(position => !safeZones.Any(zone => zone.OverlapPoint(position)))
                .ToList();
        }

        /// <summary>One item of the list, picked at random.</summary>
        public static T GetRandomItemInList<T>(IList<T> list) => list[Random.Range(0, list.Count)];
    }
}
