// Stand-in for the Unity engine: the world-space outline of a 2D collider (paths of points, closed or open, thickened
// by a radius) and the geometry that the 2D physics queries answer from.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    sealed class Shape2D
    {
        public readonly List<Vector2[]> Paths = new List<Vector2[]>();
        public bool Closed;
        public float Radius;

        public static Shape2D Circle(Vector2 center, float radius)
        {
            var s = new Shape2D { Closed = true, Radius = radius };
            s.Paths.Add(new[] { center });
            return s;
        }

        public static Shape2D Box(Vector2 center, Vector2 size, float angle)
        {
            var s = new Shape2D { Closed = true };
            Vector2 h = size * 0.5f;
            Quaternion q = Quaternion.Euler(0f, 0f, angle);
            s.Paths.Add(Array.ConvertAll(new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) },
                p => center + (Vector2)(q * p)));
            return s;
        }

        // The outline's segments, listed once (a shape's paths are filled when it is made), and the largest coordinate.
        List<(Vector2 a, Vector2 b)> segments;
        float extent;

        public List<(Vector2 a, Vector2 b)> Segments()
        {
            if (segments != null) return segments;
            segments = new List<(Vector2 a, Vector2 b)>();
            foreach (var p in Paths)
            {
                foreach (var v in p) extent = Math.Max(extent, Math.Max(Math.Abs(v.x), Math.Abs(v.y)));
                if (p.Length == 1) segments.Add((p[0], p[0]));
                for (int i = 0; i + 1 < p.Length; i++) segments.Add((p[i], p[i + 1]));
                if (Closed && p.Length > 2) segments.Add((p[p.Length - 1], p[0]));
            }
            return segments;
        }

        public Shape2D Moved(Vector2 by)
        {
            var s = new Shape2D { Closed = Closed, Radius = Radius };
            foreach (var p in Paths) s.Paths.Add(Array.ConvertAll(p, v => v + by));
            return s;
        }

        public Shape2D Inflated(float radius)
        {
            var s = Moved(Vector2.zero);
            s.Radius += radius;
            return s;
        }

        public bool Contains(Vector2 point)
        {
            if (Closed)
            {
                bool inside = false;
                foreach (var p in Paths)
                    for (int i = 0, j = p.Length - 1; p.Length > 2 && i < p.Length; j = i++)
                        if ((p[i].y > point.y) != (p[j].y > point.y) &&
                            point.x < (p[j].x - p[i].x) * (point.y - p[i].y) / (p[j].y - p[i].y) + p[i].x) inside = !inside;
                if (inside) return true;
            }
            foreach (var (a, b) in Segments())
                if ((point - ClosestOnSegment(point, a, b)).sqrMagnitude <= Radius * Radius) return true;
            return false;
        }

        public bool Overlaps(Shape2D other) { return Distance(other, out _, out _) <= 0f; }

        // The gap between the two outlines (0 where they overlap), with the nearest points on each.
        public float Distance(Shape2D other, out Vector2 pointA, out Vector2 pointB)
        {
            float best = float.MaxValue;
            pointA = pointB = Vector2.zero;
            List<(Vector2 a, Vector2 b)> mine = Segments(), theirs = other.Segments();
            // Two segments whose boxes lie farther apart than the nearest pair found so far can't be nearer; the margin
            // (far above the rounding of the distances, which scales with the coordinates) keeps the answer the same.
            float margin = 1e-4f * (1f + Math.Max(extent, other.extent));
            foreach (var (a, b) in mine)
                foreach (var (c, d) in theirs)
                {
                    float gapX = Math.Max(Math.Min(c.x, d.x) - Math.Max(a.x, b.x), Math.Min(a.x, b.x) - Math.Max(c.x, d.x));
                    float gapY = Math.Max(Math.Min(c.y, d.y) - Math.Max(a.y, b.y), Math.Min(a.y, b.y) - Math.Max(c.y, d.y));
                    if (Math.Max(gapX, gapY) > best + margin) continue;
                    float dist = SegmentDistance(a, b, c, d, out Vector2 p, out Vector2 q);
                    if (dist < best) { best = dist; pointA = p; pointB = q; }
                }
            if (best == float.MaxValue) return best;
            Vector2 dir = best > 0f ? (pointB - pointA) / best : Vector2.zero;
            pointA += dir * Radius;
            pointB -= dir * other.Radius;
            float gap = best - Radius - other.Radius;
            if (gap > 0f && (Paths.Count > 0 && other.Contains(Paths[0][0]) || other.Paths.Count > 0 && Contains(other.Paths[0][0]))) gap = 0f;
            // Overlapping shapes give a distance of 0 here, where Unity's ColliderDistance2D gives
            // a negative distance for overlapping colliders.
            return Math.Max(gap, 0f);
        }

        public static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.sqrMagnitude;
            if (len == 0f) return a;
            return a + ab * Mathf.Clamp01(Vector2.Dot(p - a, ab) / len);
        }

        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        static float SegmentDistance(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 p, out Vector2 q)
        {
            Vector2 r = b - a, s = d - c;
            float den = Cross(r, s);
            if (den != 0f)
            {
                float t = Cross(c - a, s) / den, u = Cross(c - a, r) / den;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f) { p = q = a + r * t; return 0f; }
            }
            float best = float.MaxValue;
            p = q = a;
            Nearer(a, ClosestOnSegment(a, c, d), true, ref best, ref p, ref q);
            Nearer(b, ClosestOnSegment(b, c, d), true, ref best, ref p, ref q);
            Nearer(c, ClosestOnSegment(c, a, b), false, ref best, ref p, ref q);
            Nearer(d, ClosestOnSegment(d, a, b), false, ref best, ref p, ref q);
            return best;
        }

        static void Nearer(Vector2 x, Vector2 y, bool onFirst, ref float best, ref Vector2 p, ref Vector2 q)
        {
            float dist = (x - y).magnitude;
            if (dist < best) { best = dist; p = onFirst ? x : y; q = onFirst ? y : x; }
        }

        // The first point where a ray from origin along a unit direction meets the outline, within maxDistance.
        public bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance, out Vector2 normal)
        {
            distance = float.MaxValue;
            normal = Vector2.zero;
            if (Contains(origin)) { distance = 0f; normal = -direction; return true; }
            if (direction == Vector2.zero) return false;
            foreach (var (a, b) in Segments())
            {
                Vector2 along = b - a;
                Vector2 perp = along == Vector2.zero ? Vector2.zero : new Vector2(-along.y, along.x).normalized;
                for (int side = -1; side <= 1; side += 2)
                {
                    if (Radius == 0f && side > 0 || perp == Vector2.zero) continue;
                    Vector2 off = perp * (Radius * side);
                    float den = Cross(direction, along);
                    if (den == 0f) continue;
                    float t = Cross(a + off - origin, along) / den, u = Cross(a + off - origin, direction) / den;
                    if (t >= 0f && u >= 0f && u <= 1f && t < distance)
                    {
                        distance = t;
                        normal = Vector2.Dot(perp, direction) > 0f ? -perp : perp;
                    }
                }
                if (Radius > 0f)
                    foreach (var center in new[] { a, b })
                    {
                        Vector2 m = origin - center;
                        float bq = Vector2.Dot(m, direction), cq = m.sqrMagnitude - Radius * Radius, disc = bq * bq - cq;
                        if (cq <= 0f || disc < 0f) continue;
                        float t = -bq - Mathf.Sqrt(disc);
                        if (t >= 0f && t < distance) { distance = t; normal = (origin + direction * t - center).normalized; }
                    }
            }
            return distance <= maxDistance;
        }

        public Rect Bounds()
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (var p in Paths)
                foreach (var v in p)
                {
                    minX = Math.Min(minX, v.x); minY = Math.Min(minY, v.y); maxX = Math.Max(maxX, v.x); maxY = Math.Max(maxY, v.y);
                }
            if (minX > maxX) return new Rect();
            return Rect.MinMaxRect(minX - Radius, minY - Radius, maxX + Radius, maxY + Radius);
        }
    }
}
