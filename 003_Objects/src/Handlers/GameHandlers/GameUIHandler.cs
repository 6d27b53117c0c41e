using UnityEngine;
using Utilities;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The in-game UI's minimap: one layer per map dimension, each placed by its reference transform; world
    /// positions are drawn on the layer of the dimension it shows.
    /// </summary>
    public partial class GameUIHandler : MonoBehaviour
    {
        public SerializableDictionary<EMapDimension, MinimapDimension> mapDimensions = new SerializableDictionary<EMapDimension, MinimapDimension>();

        [SerializeField] private EMapDimension shownDimension;

        public EMapDimension GetCurrentMinimapDimension() => shownDimension;

        /// <summary>Where the shown layer's counterpart (the dimension it leads to) lies on the minimap.</summary>
        public Vector2 GetCounterpartMinimapDimension() => mapDimensions[mapDimensions[shownDimension].counterpart].mapReferenceTransform.position;

        /// <summary>A map position on the minimap: the layer's reference point plus the position, scaled.</summary>
        public Vector3 MinimapPositionCalculator(Vector3 worldPosition, Vector3 referencePosition, Vector2 position, float scale) =>
            new Vector3(referencePosition.x + position.x * scale, referencePosition.y + position.y * scale, referencePosition.z);
    }

    /// <summary>One dimension's minimap layer.</summary>
    public class MinimapDimension : MonoBehaviour
    {
        public Transform mapReferenceTransform;
        public EMapDimension counterpart;
    }

    /// <summary>Finds the UI handlers a scene object works with.</summary>
    public static class Locator
    {
        /// <summary>The game UI above the object, else the scene's.</summary>
        public static GameUIHandler GameUIHandler(GameObject from)
        {
            GameUIHandler handler = from.GetComponentInParent<GameUIHandler>();
            return handler != null ? handler : Object.FindObjectOfType<GameUIHandler>();
        }
    }
}
