using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// How the map's objects are layered when drawn: two objects only meet when they are drawn on
    /// the same sorting layer.
    /// </summary>
    public static class MapRenderingUtilities
    {
        /// <summary>The sorting layers people and large objects walk on.</summary>
        public static readonly string[] LargePersonSortingLayers = { "Default", "Player", "Characters", "LargePerson" };

        /// <summary>The sorting layer the collider's object is drawn on (Default when it draws nothing).</summary>
        public static string SortingLayerOf(Collider2D collider)
        {
            if (collider == null) return null;
            var renderer = collider.GetComponentInParent<SpriteRenderer>() ?? collider.GetComponentInChildren<SpriteRenderer>();
            return renderer != null ? renderer.sortingLayerName : "Default";
        }

        /// <summary>Whether both colliders are drawn on the same one of the given sorting layers.</summary>
        public static bool CollidersHaveSharedLayer(Collider2D a, Collider2D b, string[] layers)
        {
            string layerA = SortingLayerOf(a);
            return layerA != null && layerA == SortingLayerOf(b) && layers.Contains(layerA);
        }
    }
}
