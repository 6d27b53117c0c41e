// Stand-in for the Unity engine: 2D colliders, their shapes and offsets, answering the 2D physics queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical, Horizontal }

    /// <summary>
    /// Unlike Unity's PhysicsMaterial2D, this one carries no friction or bounciness. Assigning it
    /// as sharedMaterial does not change how bodies move in the sweep and step of this stub.
    /// </summary>
    public class PhysicsMaterial2D : Object { }

    public abstract class Collider2D : Behaviour
    {
        protected Collider2D() { Physics2D.Register(this); }

        public bool isTrigger { get; set; }

        public Vector2 offset { get; set; }

        public PhysicsMaterial2D sharedMaterial { get; set; }

        public LayerMask excludeLayers { get; set; }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        // Alive in the world: not destroyed, enabled and on an active GameObject.
        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;

        internal abstract Shape2D WorldShape();

        internal Vector2 World(Vector2 local) { return transform.TransformPoint(local + offset); }

        internal float WorldScale
        {
            get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }

        public Bounds bounds
        {
            get
            {
                if (!Live) return new Bounds();
                Rect r = WorldShape().Bounds();
                return new Bounds(new Vector3(r.center.x, r.center.y, transform.position.z), r.size);
            }
        }

        public bool OverlapPoint(Vector2 point) { return Live && WorldShape().Contains(point); }

        public bool IsTouching(Collider2D collider) { return Physics2D.IsTouching(this, collider); }

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            var found = Physics2D.Overlapping(this, contactFilter);
            int n = Math.Min(found.Count, results.Length);
            found.CopyTo(0, results, 0, n);
            return n;
        }

        public int OverlapCollider(ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Physics2D.Overlapping(this, contactFilter));
            return results.Count;
        }

        public int GetContacts(ContactPoint2D[] contacts)
        {
            var found = Physics2D.Contacts(this);
            int n = Math.Min(found.Count, contacts.Length);
            found.CopyTo(0, contacts, 0, n);
            return n;
        }

        public int GetContacts(List<ContactPoint2D> contacts)
        {
            contacts.Clear();
            contacts.AddRange(Physics2D.Contacts(this));
            return contacts.Count;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Shape2D WorldShape()
        {
            var s = new Shape2D { Closed = true };
            Vector2 h = size * 0.5f;
            s.Paths.Add(new[] { World(new Vector2(-h.x, -h.y)), World(new Vector2(h.x, -h.y)), World(h), World(new Vector2(-h.x, h.y)) });
            return s;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D WorldShape() { return Shape2D.Circle(World(Vector2.zero), radius * WorldScale); }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);

        public CapsuleDirection2D direction { get; set; }

        internal override Shape2D WorldShape()
        {
            bool vertical = direction == CapsuleDirection2D.Vertical;
            float radius = (vertical ? size.x : size.y) * 0.5f;
            float half = Mathf.Max(0f, (vertical ? size.y : size.x) * 0.5f - radius);
            Vector2 axis = vertical ? new Vector2(0f, half) : new Vector2(half, 0f);
            var s = new Shape2D { Closed = true, Radius = radius * WorldScale };
            s.Paths.Add(new[] { World(-axis), World(axis) });
            return s;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        public int pathCount
        {
            get => paths.Count;
            set
            {
                while (paths.Count < value) paths.Add(Array.Empty<Vector2>());
                if (paths.Count > value) paths.RemoveRange(value, paths.Count - value);
            }
        }

        public Vector2[] points { get => pathCount > 0 ? GetPath(0) : Array.Empty<Vector2>(); set { pathCount = Math.Max(pathCount, 1); SetPath(0, value); } }

        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points) { paths[index] = (Vector2[])points.Clone(); }

        internal override Shape2D WorldShape()
        {
            var s = new Shape2D { Closed = true };
            foreach (var p in paths) if (p.Length > 0) s.Paths.Add(Array.ConvertAll(p, World));
            return s;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] pts = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points { get => (Vector2[])pts.Clone(); set => pts = (Vector2[])value.Clone(); }

        internal override Shape2D WorldShape()
        {
            var s = new Shape2D();
            s.Paths.Add(Array.ConvertAll(pts, World));
            return s;
        }
    }
}
