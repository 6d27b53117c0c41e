using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The submarine map's safe places (where a flood doesn't reach), by index.
    /// </summary>
    public static class SubmarineCache
    {
        public static readonly List<Vector3> SafeLocations = new List<Vector3>();

        /// <summary>Whether the index names a safe place; gives it.</summary>
        public static bool IsSafeAtIndex(int index, out Vector3 location)
        {
            location = default;
            if (index < 0 || index >= SafeLocations.Count) return false;
            location = SafeLocations[index];
            return true;
        }

        /// <summary>The safe place nearest to the position; null when there is none.</summary>
        public static Vector3? FindClosestSafeLocation(Vector3 position)
        {
            Vector3? closest = null;
            foreach (var location in SafeLocations)
                if (!closest.HasValue || Vector3.Distance(position, location) < Vector3.Distance(position, closest.Value))
                    closest = location;
            return closest;
        }
    }
}
