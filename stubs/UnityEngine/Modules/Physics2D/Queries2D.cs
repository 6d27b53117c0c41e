// Stand-in for the Unity engine: the value types that the 2D physics queries take and give.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        // The project's layer settings aren't here: a layer name the engine doesn't define gets the next free user
        // layer (8-31) the first time it is asked for, and keeps it.
        public static int NameToLayer(string layerName)
        {
            lock (names)
            {
                int free = -1;
                for (int i = 0; i < 32; i++)
                {
                    if (names[i] == layerName) return i;
                    if (free < 0 && i >= 8 && names[i] == null) free = i;
                }
                if (free >= 0 && !string.IsNullOrEmpty(layerName)) names[free] = layerName;
                return free;
            }
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;
        public bool useNormalAngle;
        public float minNormalAngle;
        public float maxNormalAngle;
        public bool useDepth;
        public float minDepth;
        public float maxDepth;

        public ContactFilter2D NoFilter()
        {
            this = new ContactFilter2D { useTriggers = true, layerMask = -1, minDepth = float.NegativeInfinity, maxDepth = float.PositiveInfinity, maxNormalAngle = 359.9999f };
            return this;
        }

        public void SetLayerMask(LayerMask layerMask)
        {
            this.layerMask = layerMask;
            useLayerMask = true;
        }

        internal bool Accepts(Collider2D c)
        {
            if (!useTriggers && c.isTrigger) return false;
            if (useLayerMask && (layerMask.value & (1 << c.gameObject.layer)) == 0) return false;
            float z = c.transform.position.z;
            return !useDepth || z >= minDepth && z <= maxDepth;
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

    public struct ColliderDistance2D
    {
        public Vector2 pointA { get; set; }

        public Vector2 pointB { get; set; }

        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public bool isOverlapped => distance <= 0f;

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

        public int contactCount => contacts.Length;

        public ContactPoint2D GetContact(int index) { return contacts[index]; }

        public int GetContacts(ContactPoint2D[] results)
        {
            int n = System.Math.Min(results.Length, contacts.Length);
            System.Array.Copy(contacts, results, n);
            return n;
        }
    }
}
