// Stand-in for the Unity engine: 3D physics queries, answered from the boxes of the 3D colliders that exist. The game
// adds no 3D collider shape of its own, so in practice every query finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        static readonly Registry<Collider> colliders = new Registry<Collider>();

        protected Collider() { colliders.Add(this); }

        public bool enabled { get; set; } = true;

        // The world-space box the collider fills.
        internal abstract Bounds WorldBounds { get; }

        internal static Collider[] Live(int layerMask)
        {
            return colliders.Live(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }

        public Collider collider { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        // Where a ray from origin along a unit direction enters the box, if within maxDistance (slab test).
        static bool Enter(Bounds b, Vector3 origin, Vector3 direction, float maxDistance, out float distance)
        {
            float near = 0f, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = origin[i], d = direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        /// <summary>
        /// Each collider is tested as its axis-aligned world box, grown by the radius for a sphere
        /// cast, rather than as its true shape. A start point already inside a box hits that box at
        /// distance 0, whereas Unity's raycasts and sphere casts do not report colliders that
        /// already contain their start.
        /// </summary>
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in Collider.Live(layerMask))
            {
                Bounds b = c.WorldBounds;
                b.extents += Vector3.one * radius;
                if (!Enter(b, origin, direction, maxDistance, out float d) || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = c, distance = d, point = origin + direction * d };
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Cast(start, 0f, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Collider.Live(layerMask).Where(c =>
            {
                Vector3 min = c.WorldBounds.min, max = c.WorldBounds.max;
                var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }
    }
}
