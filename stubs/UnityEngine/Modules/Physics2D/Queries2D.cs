// Stand-in for the Unity engine: the value types that the 2D physics queries take and give.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's ContactFilter2D, this stub has no depth filter, so a query's results are
    /// never filtered by depth.
    /// </summary>
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
        public bool useNormalAngle;
        public float minNormalAngle;
        public float maxNormalAngle;

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }

        internal bool Accepts(Collider2D c)
        {
            if (!useTriggers && c.isTrigger) return false;
            return !useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0;
        }

        internal bool AcceptsNormal(Vector2 normal)
        {
            if (!useNormalAngle) return true;
            float angle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg;
            if (angle < 0f) angle += 360f;
            return minNormalAngle <= maxNormalAngle ? angle >= minNormalAngle && angle <= maxNormalAngle : angle >= minNormalAngle || angle <= maxNormalAngle;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }

        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public float fraction { get; set; }

        public Collider2D collider { get; set; }

        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>
    /// Every property of this stub can be set, unlike Unity's ContactPoint2D, whose properties are
    /// read-only.
    /// </summary>
    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public float separation { get; set; }

        public Vector2 relativeVelocity { get; set; }

        public Collider2D collider { get; set; }

        public Collider2D otherCollider { get; set; }

        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    /// <summary>
    /// Carries only distance and isValid, unlike Unity's ColliderDistance2D, which also gives
    /// pointA, pointB, normal and isOverlapped.
    /// </summary>
    public struct ColliderDistance2D
    {
        public float distance { get; set; }

        public bool isValid { get; set; }
    }

    public class Collision2D
    {
        internal ContactPoint2D[] contacts = new ContactPoint2D[0];

        public Collider2D collider { get; internal set; }

        public Collider2D otherCollider { get; internal set; }

        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;

        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;

        public GameObject gameObject => collider != null ? collider.gameObject : null;

        public Transform transform => collider != null ? collider.transform : null;

        public Vector2 relativeVelocity { get; internal set; }

        public ContactPoint2D GetContact(int index) { return contacts[index]; }
    }
}
