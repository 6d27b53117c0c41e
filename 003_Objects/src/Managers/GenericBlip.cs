using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Where a blip stands: on an entity, on a minimap layer.
    /// </summary>
    public class BlipLocator
    {
        public BlipLocator(PlayableEntity entity, int layer)
        {
            Entity = entity;
            Layer = layer;
        }

        public PlayableEntity Entity { get; }
        public int Layer { get; }
    }

    /// <summary>A blip's colour (by palette index).</summary>
    public class ColorComponent
    {
        public ColorComponent(int colorIndex) => ColorIndex = colorIndex;

        public int ColorIndex { get; }
    }

    /// <summary>Whether a blip shows.</summary>
    public class EnabledComponent
    {
        public EnabledComponent(bool enabled) => Enabled = enabled;

        public bool Enabled;
    }

    /// <summary>
    /// A blip on the minimap for an entity on a layer; a new blip for the same entity and layer
    /// takes the old one's place.
    /// </summary>
    public class GenericBlip
    {
        private static readonly Dictionary<(PlayableEntity, int), GameObject> blips = new Dictionary<(PlayableEntity, int), GameObject>();

        public GenericBlip(BlipLocator locator, ColorComponent color, EnabledComponent enabled)
        {
            var key = (locator.Entity, locator.Layer);
            if (blips.TryGetValue(key, out var old) && old != null) Object.Destroy(old);
            UnityObject = new GameObject(SCAN_NAME(locator));
            UnityObject.SetActive(enabled.Enabled);
            Color = color;
            blips[key] = UnityObject;
        }

        public GameObject UnityObject { get; }
        public ColorComponent Color { get; }

        /// <summary>The blip of the entity on the layer; null when it has none.</summary>
        public static GameObject GetUnityObject(PlayableEntity entity, int layer) =>
            blips.TryGetValue((entity, layer), out var blip) ? blip : null;

        private static string SCAN_NAME(BlipLocator locator) => "blip_" + (locator.Entity != null ? locator.Entity.UserID : "none") + "_" + locator.Layer;
    }

    /// <summary>
    /// Where a map position shows on the minimap (the minimap shows the map at a tenth of its size).
    /// </summary>
    public static class PositionCalculator
    {
        public const float MINIMAP_SCALE = 0.1f;

        public static Vector2 GetGooseMinimapPosition(Vector3 worldPosition) => (Vector2)worldPosition * MINIMAP_SCALE;
    }

    /// <summary>
    /// Destroys an object that may be gone already.
    /// </summary>
    public static class GameObjectSafeDestroy
    {
        public static void SafeDestroy(this GameObject gameObject)
        {
            if (gameObject != null) Object.Destroy(gameObject);
        }

        /// <summary>Destroys the object.</summary>
        public static void Destroy(this GameObject gameObject) => SafeDestroy(gameObject);
    }
}
