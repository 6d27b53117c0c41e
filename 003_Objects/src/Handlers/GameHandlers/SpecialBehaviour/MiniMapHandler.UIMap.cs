using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>The minimap's parts the map panel reads: what it follows, its targets, its bounds and its special blips.</summary>
    public partial class MiniMapHandler
    {
        /// <summary>
        /// A layer as the map panel shows it: its canvas group (dimmed when another layer is
        /// shown), the size of its local context and its picture. A layer "is null" when it has
        /// no canvas group (no layer was set).
        /// </summary>
        public partial struct BaseMiniMapLayer
        {
            public CanvasGroup canvasGroup;

            /// <summary>The size (in pixels) of the square of the map around the player.</summary>
            public float localContextSize;

            public CanvasGroup CanvasGroup => canvasGroup;

            public float LocalContextSize => localContextSize;

            public Sprite MapSprite => miniMapSprite;

            public static bool operator ==(BaseMiniMapLayer layer, object other) =>
                other == null ? layer.canvasGroup == null : other is BaseMiniMapLayer same && layer.Equals(same);

            public static bool operator !=(BaseMiniMapLayer layer, object other) => !(layer == other);

            public override bool Equals(object obj) =>
                obj is BaseMiniMapLayer other && other.canvasGroup == canvasGroup && other.miniMapSprite == miniMapSprite &&
                other.xFactor == xFactor && other.yFactor == yFactor && other.xOffset == xOffset && other.yOffset == yOffset;

            public override int GetHashCode() => (xFactor, yFactor, xOffset, yOffset).GetHashCode();
        }

        /// <summary>The center of the pirates' area (set on the scene; the minimap's own place without one).</summary>
        [SerializeField] private Transform pirateCenter;

        /// <summary>The dimension whose bounds the positions are mapped with.</summary>
        public EMapDimension BoundsDimension { get; private set; }

        /// <summary>What the minimap follows: the local player (the minimap itself while there is none).</summary>
        public Transform GetParentTransform() => playableEntity != null ? playableEntity.transform : transform;

        public Transform GetPirateCenter() => pirateCenter != null ? pirateCenter : transform;

        /// <summary>
        /// The world position of the objective nearest to the followed player; with onlyActive,
        /// completed objectives are left out. The player's own position when there is none.
        /// </summary>
        public Vector2 GetNearestObjective(bool onlyActive)
        {
            Vector2 origin = GetParentTransform().position;
            Vector2 nearest = origin;
            float best = float.MaxValue;
            foreach (LinearObjectiveTask objective in FindObjectsOfType<LinearObjectiveTask>())
            {
                if (onlyActive && objective.Completed)
                    continue;
                float distance = Vector2.Distance(origin, objective.transform.position);
                if (distance < best)
                {
                    best = distance;
                    nearest = objective.transform.position;
                }
            }
            return nearest;
        }

        /// <summary>Positions are mapped with the layer's bounds from now on.</summary>
        public void SetMapBounds(EMapDimension dimension, BaseMiniMapLayer layer)
        {
            BoundsDimension = dimension;
            currentLayer.baseLayer = layer;
        }

        /// <summary>Each special blip of the minimap with its twin on the map panel.</summary>
        public IEnumerable<(Image miniMapBlip, Image uiBlip)> SpecialBlipPairs
        {
            get
            {
                if (specialBlips == null)
                    yield break;
                foreach (SpecialBlip blip in specialBlips.Values)
                    yield return (blip.miniMapBlip, blip.UIminiMapBlip);
            }
        }
    }
}
