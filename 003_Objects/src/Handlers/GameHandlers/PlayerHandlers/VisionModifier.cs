using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Changes the vision of its entity: a cone (a circle at 360 degrees) of the radius, facing
    /// the direction; of several, the one of highest priority applies.
    /// </summary>
    public class VisionModifier : MonoBehaviour
    {
        public int priority;
        public float radius = 1f;
        public float maskScale = 1f;
        public float direction;
        public float angle = 360f;

        /// <summary>Whether the point is inside the vision.</summary>
        public bool Sees(Vector2 point)
        {
            var offset = point - (Vector2)transform.position;
            if (offset.magnitude > radius) return false;
            if (angle >= 360f || offset == Vector2.zero) return true;
            float heading = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
            return Mathf.Abs(Mathf.DeltaAngle(heading, direction)) <= angle / 2f;
        }
    }
}
