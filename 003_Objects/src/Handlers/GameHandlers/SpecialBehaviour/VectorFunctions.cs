using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// Distance tests on the map.
    /// </summary>
    public static class VectorFunctions
    {
        /// <summary>Whether the object stands within the range of the point.</summary>
        public static bool InRange(Transform transform, Vector2 point, float range) =>
            transform != null && Vector2.Distance(transform.position, point) <= range;
    }
}
