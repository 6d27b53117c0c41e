using System.Collections.Generic;
using Managers;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The overhead map: the dimension shown, and the sprites (bodies) drawn live on it.
    /// </summary>
    public class OverheadMapHandler : MonoBehaviour
    {
        public static OverheadMapHandler Instance { get; private set; }

        public readonly List<SpriteRenderer> liveRenders = new List<SpriteRenderer>();

        private void Awake() => Instance = this;

        public static EMapDimension GetMapDimension() =>
            UIManager.Instance != null ? UIManager.Instance.MapDimensionController.MapDimension : EMapDimension.Default;

        public void GenerateLiveRender(SpriteRenderer renderer)
        {
            if (renderer != null && !liveRenders.Contains(renderer))
                liveRenders.Add(renderer);
        }
    }

    /// <summary>
    /// The floor under a collider: what kind of ground kills a body dropped on it.
    /// </summary>
    public class FloorInfo : MonoBehaviour
    {
        public EGroundType groundType;
    }

    /// <summary>
    /// A sprite that fades: the ground and walls of a room in one map dimension.
    /// </summary>
    public class BaseOpacityHandler : MonoBehaviour
    {
        public EMapDimension mapDimension;
        public SpriteRenderer groundRenderer;
        public SpriteRenderer wallsRenderer;
        public BaseOpacityHandler wallRenderer;

        public EMapDimension GetMapDimension() => mapDimension;
        public SpriteRenderer GetGroundRenderer() => groundRenderer;
        public SpriteRenderer GetWallsRenderer() => wallsRenderer;
        public BaseOpacityHandler GetWallRenderer() => wallRenderer != null ? wallRenderer : this;
    }

    /// <summary>
    /// The ground of a room: its fading handler and the object drawn.
    /// </summary>
    public class GroundRenderHandler : MonoBehaviour
    {
        public BaseOpacityHandler opacityHandler;

        public BaseOpacityHandler GetBaseOpacityHandler() => opacityHandler;
        public GameObject GetGameObject() => gameObject;
    }

    /// <summary>
    /// A roof that fades while a player is under it.
    /// </summary>
    public class RoofOpacity : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
    }

    /// <summary>
    /// A passageway a body can lie in: the ray offsets to each side, the widest angle a ray may take,
    /// and whether it hides what is behind it.
    /// </summary>
    public class PassageWayOpacity : MonoBehaviour
    {
        public Vector3 offsetLeft;
        public Vector3 offsetRight;
        public float rayAngle = 45f;
        public bool isOccluder;
    }

    /// <summary>
    /// The two sprites a body alternates between.
    /// </summary>
    public class BodySpriteSetterHelper : MonoBehaviour
    {
        public Sprite spriteOne;
        public Sprite spriteTwo;

        public Sprite GetSpriteOne() => spriteOne;
        public Sprite GetSpriteTwo() => spriteTwo;
    }

    /// <summary>
    /// A boat that carries a body; it goes when the body does.
    /// </summary>
    public class BoatDetectionHandler : MonoBehaviour
    {
        public GameObject boundBody;

        public void DestroyBoat(bool animate)
        {
            boundBody = null;
            Destroy(gameObject);
        }
    }

    public static class KMath
    {
        /// <summary>
        /// Whether a ray from one point towards another hits nothing within the distance (the line is
        /// drawn in the given colour in the editor).
        /// </summary>
        public static bool RayTest(Vector3 from, Vector3 to, float distance, Color color)
        {
            Debug.DrawLine(from, to, color);
            return Physics2D.Raycast(from, to - from, distance).collider == null;
        }
    }
}
