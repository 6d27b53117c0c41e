// Stand-in for the Unity engine: 2D physics. Queries answer from the colliders that exist, by geometry and layer
// mask; each physics step (after the FixedUpdate pass) moves the bodies and sends the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly Registry<Collider2D> colliders = new Registry<Collider2D>();
        static readonly Registry<Rigidbody2D> bodies = new Registry<Rigidbody2D>();
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        // The pairs touching after the last step, and whether they touched as a trigger.
        static Dictionary<(Collider2D, Collider2D), Contact> touching = new Dictionary<(Collider2D, Collider2D), Contact>();
        static readonly Dictionary<(Type, string), MethodInfo> handlers = new Dictionary<(Type, string), MethodInfo>();

        const float ContactOffset = 0.01f;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        sealed class Contact
        {
            public bool Trigger;
            public Vector2 Point, Normal;
        }

        static Physics2D() { EngineLoop.FixedStepDone += Step; }

        internal static void Register(Collider2D collider) { colliders.Add(collider); }

        internal static void Register(Rigidbody2D body) { bodies.Add(body); }

        static Collider2D[] Live() { return colliders.Live(c => c.Live); }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { IgnoreCollision(collider1, collider2, true); }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
            if (ignore) ignored.Add(Key(collider1, collider2));
            else ignored.Remove(Key(collider1, collider2));
        }

        static bool InMask(Collider2D c, int layerMask, float minDepth, float maxDepth)
        {
            float z = c.transform.position.z;
            return (layerMask & (1 << c.gameObject.layer)) != 0 && z >= minDepth && z <= maxDepth;
        }

        static IEnumerable<Collider2D> Matching(int layerMask, float minDepth, float maxDepth)
        {
            return Live().Where(c => InMask(c, layerMask, minDepth, maxDepth));
        }

        // Colliders may touch: not on one body, not ignored, not excluding each other's layer.
        static bool CanTouch(Collider2D a, Collider2D b)
        {
            if (a == b || ignored.Contains(Key(a, b))) return false;
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra != null && ra == rb) return false;
            // Only excludeLayers and IgnoreCollision pairs keep two colliders apart here. Unity
            // also applies the project's 2D layer collision matrix, and this stub does not.
            return (a.excludeLayers.value & (1 << b.gameObject.layer)) == 0 && (b.excludeLayers.value & (1 << a.gameObject.layer)) == 0;
        }

        public static bool IsTouching(Collider2D collider1, Collider2D collider2)
        {
            return collider1 != null && collider2 != null && collider1.Live && collider2.Live && CanTouch(collider1, collider2) &&
                   collider1.WorldShape().Overlaps(collider2.WorldShape());
        }

        internal static List<Collider2D> Overlapping(Collider2D collider, ContactFilter2D filter)
        {
            if (!collider.Live) return new List<Collider2D>();
            Shape2D shape = collider.WorldShape();
            return Live().Where(c => c != collider && filter.Accepts(c) && CanTouch(collider, c) && shape.Overlaps(c.WorldShape())).ToList();
        }

        internal static List<ContactPoint2D> Contacts(Collider2D collider)
        {
            var result = new List<ContactPoint2D>();
            foreach (var pair in touching)
            {
                if (pair.Value.Trigger || pair.Key.Item1 != collider && pair.Key.Item2 != collider) continue;
                bool first = pair.Key.Item1 == collider;
                result.Add(new ContactPoint2D
                {
                    point = pair.Value.Point, normal = first ? pair.Value.Normal : -pair.Value.Normal,
                    collider = first ? pair.Key.Item2 : pair.Key.Item1, otherCollider = collider
                });
            }
            return result;
        }

        public static ColliderDistance2D Distance(Collider2D colliderA, Collider2D colliderB)
        {
            if (colliderA == null || colliderB == null || !colliderA.Live || !colliderB.Live) return new ColliderDistance2D();
            // Only distance and isValid are filled in. The closest points and the normal that
            // Unity's ColliderDistance2D also reports are left at their defaults.
            return new ColliderDistance2D { distance = colliderA.WorldShape().Distance(colliderB.WorldShape(), out _, out _), isValid = true };
        }

        // ---- Overlap queries

        static Collider2D[] OverlapAll(Shape2D shape, int layerMask, float minDepth, float maxDepth)
        {
            return Matching(layerMask, minDepth, maxDepth).Where(c => c.WorldShape().Overlaps(shape)).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            // This returns the first live match in registration order. Unity returns the
            // overlapping collider with the lowest z.
            return Matching(layerMask, minDepth, maxDepth).FirstOrDefault(c => c.WorldShape().Contains(point));
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return OverlapAll(Shape2D.Circle(point, radius), layerMask, minDepth, maxDepth).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return OverlapAll(Shape2D.Circle(point, radius), layerMask, minDepth, maxDepth);
        }

        // ---- Casts

        static RaycastHit2D[] CastAll(Func<Collider2D, (bool hit, float distance, Vector2 normal)> cast, Vector2 origin, Vector2 direction,
            float distance, Func<Collider2D, bool> accept)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var c in Live())
            {
                if (!accept(c)) continue;
                var (hit, d, normal) = cast(c);
                if (!hit || d > distance) continue;
                Vector2 centroid = origin + direction * d;
                hits.Add(new RaycastHit2D { collider = c, distance = d, normal = normal, centroid = centroid, point = centroid,
                    fraction = float.IsInfinity(distance) || distance == 0f ? 0f : d / distance });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static RaycastHit2D[] RaycastAllHits(Vector2 origin, Vector2 direction, float distance, Func<Collider2D, bool> accept)
        {
            direction = direction.normalized;
            return CastAll(c => c.WorldShape().Raycast(origin, direction, distance, out float d, out Vector2 n) ? (true, d, n) : (false, 0f, n),
                origin, direction, distance, accept);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth).FirstOrDefault();
        }

        public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = float.PositiveInfinity)
        {
            var hits = RaycastAllHits(origin, direction, distance, contactFilter.Accepts).Where(h => contactFilter.AcceptsNormal(h.normal)).ToArray();
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return RaycastAllHits(origin, direction, distance, c => InMask(c, layerMask, minDepth, maxDepth));
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(origin, direction, distance, layerMask);
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return LinecastAll(start, end, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(start, end - start, (end - start).magnitude, layerMask);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            var hits = CastAll(c => c.WorldShape().Inflated(radius).Raycast(origin, direction, distance, out float d, out Vector2 n) ? (true, d, n) : (false, 0f, n),
                origin, direction, distance, c => InMask(c, layerMask, float.NegativeInfinity, float.PositiveInfinity));
            for (int i = 0; i < hits.Length; i++) hits[i].point = hits[i].centroid - hits[i].normal * radius;
            return hits;
        }

        // The box is swept in steps of a quarter of its smaller side; a hit is the first step at which it overlaps.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            direction = direction.normalized;
            float step = Mathf.Max(Mathf.Min(Mathf.Abs(size.x), Mathf.Abs(size.y)) * 0.25f, 1e-3f);
            // An unbounded box cast stops looking at 1000 units, while Unity's has no such limit.
            // Because the sweep is sampled, the reported distance is a multiple of the step, up to
            // one step past the true contact, and a collider thinner than a step can be passed
            // over. The normal is always the reversed cast direction, not the surface normal Unity
            // reports.
            float reach = float.IsInfinity(distance) ? 1000f : distance;
            Shape2D box = Shape2D.Box(origin, size, angle);
            return CastAll(c =>
            {
                Shape2D shape = c.WorldShape();
                for (float d = 0f; ; d = Mathf.Min(d + step, reach))
                {
                    if (box.Moved(direction * d).Overlaps(shape)) return (true, d, -direction);
                    if (d >= reach || direction == Vector2.zero) return (false, 0f, Vector2.zero);
                }
            }, origin, direction, distance, c => InMask(c, layerMask, float.NegativeInfinity, float.PositiveInfinity));
        }

        // A 3D ray meets each 2D collider in the plane z of its transform.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default;
            float bestDistance = float.PositiveInfinity;
            if (ray.direction.z == 0f) return best;
            foreach (var c in Matching(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                if (t < 0f || t > distance || t >= bestDistance) continue;
                Vector3 p = ray.GetPoint(t);
                if (!c.WorldShape().Contains(p)) continue;
                bestDistance = t;
                best = new RaycastHit2D { collider = c, point = p, centroid = p, distance = t, normal = -(Vector2)ray.direction };
            }
            return best;
        }

        // ---- The physics step

        // Moves a dynamic body by delta, axis by axis, as far as its solid colliders go before they meet another solid
        // collider they weren't already in; gives the distance moved. Bodies don't push each other.
        internal static Vector2 Sweep(Rigidbody2D body, Vector2 delta)
        {
            // The move is tried along x first and then along y, each shortened by twelve halvings
            // when blocked. A diagonal move into a wall therefore still slides along it. Unity
            // moves the body along the whole vector and resolves contacts with a solver that uses
            // friction and bounce, neither of which is applied here.
            Collider2D[] all = Live();
            Collider2D[] own = all.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToArray();
            Vector2 start = body.position;
            if (own.Length == 0)
            {
                body.position = start + delta;
                return delta;
            }
            Rect reach = own.Select(c => c.WorldShape().Bounds()).Aggregate((r, b) => Rect.MinMaxRect(Mathf.Min(r.xMin, b.xMin), Mathf.Min(r.yMin, b.yMin), Mathf.Max(r.xMax, b.xMax), Mathf.Max(r.yMax, b.yMax)));
            reach = Rect.MinMaxRect(reach.xMin - Mathf.Abs(delta.x), reach.yMin - Mathf.Abs(delta.y), reach.xMax + Mathf.Abs(delta.x), reach.yMax + Mathf.Abs(delta.y));
            var pairs = new List<(Collider2D own, Shape2D other)>();
            foreach (var o in own)
            {
                Shape2D mine = o.WorldShape();
                foreach (var c in all)
                {
                    if (c.isTrigger || c.attachedRigidbody == body || !CanTouch(o, c)) continue;
                    Shape2D other = c.WorldShape();
                    if (other.Bounds().Overlaps(reach) && !mine.Overlaps(other)) pairs.Add((o, other));
                }
            }
            if (pairs.Count == 0)
            {
                body.position = start + delta;
                return delta;
            }
            var shapes = own.ToDictionary(c => c, c => c.WorldShape());
            bool Free(Vector2 offset) { return pairs.All(p => !shapes[p.own].Moved(offset).Overlaps(p.other)); }
            Vector2 done = Vector2.zero;
            foreach (var axis in new[] { new Vector2(delta.x, 0f), new Vector2(0f, delta.y) })
            {
                if (axis == Vector2.zero) continue;
                if (Free(done + axis)) { done += axis; continue; }
                float lo = 0f, hi = 1f;
                for (int i = 0; i < 12; i++)
                {
                    float mid = (lo + hi) * 0.5f;
                    if (Free(done + axis * mid)) lo = mid;
                    else hi = mid;
                }
                done += axis * lo;
            }
            body.position = start + done;
            return done;
        }

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var body in bodies.Live(b => b.Live)) body.Step(dt);

            var now = new Dictionary<(Collider2D, Collider2D), Contact>();
            Collider2D[] all = Live();
            Shape2D[] shapes = Array.ConvertAll(all, c => c.WorldShape());
            Rect[] boxes = Array.ConvertAll(shapes, shape => { Rect r = shape.Bounds(); return Rect.MinMaxRect(r.xMin - ContactOffset, r.yMin - ContactOffset, r.xMax + ContactOffset, r.yMax + ContactOffset); });
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!boxes[i].Overlaps(boxes[j]) || !CanTouch(a, b)) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger needs a body on either side; a collision needs a dynamic body on either side.
                    if (trigger ? ra == null && rb == null : !IsDynamic(ra) && !IsDynamic(rb)) continue;
                    float gap = shapes[i].Distance(shapes[j], out Vector2 pa, out Vector2 pb);
                    // Solid colliders that a body was stopped against touch within the contact offset.
                    if (gap > (trigger ? 0f : ContactOffset)) continue;
                    now[Key(a, b)] = new Contact { Trigger = trigger, Point = (pa + pb) * 0.5f, Normal = (pa - pb).normalized };
                }
            var before = touching;
            touching = now;
            foreach (var pair in now)
            {
                bool stays = before.TryGetValue(pair.Key, out Contact old) && old.Trigger == pair.Value.Trigger;
                Send(pair.Key, pair.Value, stays ? "Stay" : "Enter");
            }
            foreach (var pair in before)
                if (!now.TryGetValue(pair.Key, out Contact c) || c.Trigger != pair.Value.Trigger)
                    Send(pair.Key, pair.Value, "Exit");
        }

        static bool IsDynamic(Rigidbody2D body) { return body != null && body.bodyType == RigidbodyType2D.Dynamic; }

        static void Send((Collider2D, Collider2D) pair, Contact contact, string phase)
        {
            Collider2D a = pair.Item1, b = pair.Item2;
            if (contact.Trigger)
            {
                Deliver(a, "OnTrigger" + phase + "2D", () => b);
                Deliver(b, "OnTrigger" + phase + "2D", () => a);
                return;
            }
            Deliver(a, "OnCollision" + phase + "2D", () => MakeCollision(a, b, contact.Point, contact.Normal));
            Deliver(b, "OnCollision" + phase + "2D", () => MakeCollision(b, a, contact.Point, -contact.Normal));
        }

        static Collision2D MakeCollision(Collider2D self, Collider2D other, Vector2 point, Vector2 normal)
        {
            Rigidbody2D mine = self.attachedRigidbody, theirs = other != null ? other.attachedRigidbody : null;
            Vector2 velocity = (theirs != null ? theirs.impactVelocity : Vector2.zero) - (mine != null ? mine.impactVelocity : Vector2.zero);
            var collision = new Collision2D { collider = other, otherCollider = self, relativeVelocity = velocity };
            collision.contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self, relativeVelocity = velocity } };
            return collision;
        }

        // The message goes to every script on the collider's GameObject and on its body's, enabled or not, as the engine sends it.
        static void Deliver(Collider2D self, string message, Func<object> argument)
        {
            if (self == null || self.gameObject == null) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            object[] args = null;
            foreach (var go in targets)
                foreach (var script in go.GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = Handler(script.GetType(), message);
                    if (method == null || script == null) continue;
                    EngineLoop.Call(script, method, method.GetParameters().Length == 0 ? null : args ??= new[] { argument() });
                }
        }

        static MethodInfo Handler(Type type, string message)
        {
            lock (handlers)
            {
                if (handlers.TryGetValue((type, message), out MethodInfo found)) return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                return handlers[(type, message)] = found;
            }
        }
    }
}
