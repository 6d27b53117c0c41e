// Stand-in for the Unity engine: a 2D rigid body moves its transform by its velocity (and gravity) on each physics step.
namespace UnityEngine
{
    /// <summary>
    /// Sleep is judged from the body's state at this moment, unlike Unity, where a body falls
    /// asleep only after it has rested below the sleep thresholds for Physics2D.timeToSleep.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        Vector2 force;
        Vector2? target;

        public Rigidbody2D() { Physics2D.Register(this); }

        public RigidbodyType2D bodyType { get; set; }

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public bool simulated { get; set; } = true;

        public Vector2 velocity { get; set; }

        public Vector2 linearVelocity { get => velocity; set => velocity = value; }

        // Degrees a second about z.
        public float angularVelocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public float mass { get; set; } = 1f;

        public bool freezeRotation { get; set; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        internal bool Live => this != null && simulated && gameObject.activeInHierarchy;

        // Taken at the next physics step.
        public void MovePosition(Vector2 position) { target = position; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public bool IsSleeping() { return !simulated || bodyType == RigidbodyType2D.Static || velocity.sqrMagnitude < 1e-4f && Mathf.Abs(angularVelocity) < 0.1f && force == Vector2.zero && target == null; }

        // The velocity the body had this step before a solid collider stopped it: what a collision reports.
        internal Vector2 impactVelocity;

        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) { velocity = impactVelocity = Vector2.zero; angularVelocity = 0f; return; }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                force = Vector2.zero;
            }
            impactVelocity = velocity;
            if (target != null)
            {
                position = target.Value;
                target = null;
            }
            else if (velocity != Vector2.zero)
            {
                Vector2 moved = bodyType == RigidbodyType2D.Dynamic ? Physics2D.Sweep(this, velocity * dt) : velocity * dt;
                Vector2 v = velocity;
                // A dynamic body stops along the axis on which a solid collider blocks it.
                if (Mathf.Abs(moved.x) < Mathf.Abs(v.x * dt) - 1e-6f) v.x = 0f;
                if (Mathf.Abs(moved.y) < Mathf.Abs(v.y * dt) - 1e-6f) v.y = 0f;
                velocity = v;
            }
            if (angularVelocity != 0f && !freezeRotation) rotation += angularVelocity * dt;
        }
    }
}
