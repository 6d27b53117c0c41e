using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public static class MapUtilities
    {
        /// <summary>
        /// The first other collider the box meets when moved one box length along its up
        /// direction; trigger colliders count only when includeTriggers is set.
        /// </summary>
        public static Collider2D CheckCollisionInFront(BoxCollider2D box, bool includeTriggers)
        {
            Bounds bounds = box.bounds;
            return Physics2D.BoxCastAll(bounds.center, bounds.size, box.transform.eulerAngles.z, box.transform.up, bounds.size.y)
                .Select(hit => hit.collider)
                .FirstOrDefault(other => other != null && other != box && (includeTriggers || !other.isTrigger));
        }
    }

    public static class PhysicsHelpers
    {
        /// <summary>
        /// Whether a collider other than self lies on the line from start to end.
        /// </summary>
        public static bool AnythingBetween(Collider2D self, Vector2 start, Vector2 end, int layerMask, bool includeTriggers)
        {
            return Physics2D.LinecastAll(start, end, layerMask)
                .Any(hit => hit.collider != null && hit.collider != self && (includeTriggers || !hit.collider.isTrigger));
        }
    }
}
