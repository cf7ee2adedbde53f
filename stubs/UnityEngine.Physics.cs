// Stand-in for Unity's 3D physics: Rigidbody integration, box and sphere colliders as world-space boxes,
// contact begin messages (OnCollisionEnter / OnTriggerEnter) and a simple push-out for solid contacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Has no mass, drag or constraints, unlike Unity's Rigidbody; Physics.Step moves it by gravity
    /// and velocity alone.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
    }

    /// <summary>
    /// Physics.Step never moves it: no 2D simulation runs in this stub, unlike Unity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1f;
        public bool simulated = true, isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        protected static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            // Rotation is ignored here, unlike Unity, whose bounds enclose the rotated box.
            get { Vector3 s = transform.lossyScale; return new Bounds(transform.position + Vector3.Scale(s, center), Vector3.Scale(Abs(s), size)); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                return new Bounds(transform.position + Vector3.Scale(transform.lossyScale, center), Vector3.one * (2f * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z))));
            }
        }
    }

    /// <summary>
    /// Holds only the other collider; Unity's Collision also reports contact points, impulse and
    /// relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        const float Skin = 0.01f;
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            contacts.Clear();
        }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.components.OfType<Rigidbody>().ToArray())
            {
                if (rb.destroyed || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
                rb.transform.localEulerAngles += rb.angularVelocity * (Mathf.Rad2Deg * dt);
            }

            Collider[] colliders = Engine.components.OfType<Collider>()
                .Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
            HashSet<Collider> live = new HashSet<Collider>(colliders);
            contacts.RemoveWhere(p => !live.Contains(p.Item1) || !live.Contains(p.Item2));
            List<(Collider, Collider)> began = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if ((ra == null && rb == null) || ra == rb || (!trigger && !Dynamic(ra) && !Dynamic(rb))) continue;
                    // Every shape is tested as its axis-aligned bounds, unlike Unity, which tests
                    // the true shapes.
                    Bounds A = a.bounds, B = b.bounds;
                    // Per axis: how far A must move up (+) or down (-) to leave B.
                    Vector3 up = B.max - A.min, down = A.max - B.min;
                    float least = Mathf.Min(Mathf.Min(up.x, up.y), Mathf.Min(Mathf.Min(up.z, down.x), Mathf.Min(down.y, down.z)));
                    if (least < -Skin) { contacts.Remove((a, b)); continue; }
                    if (least <= 0f) continue;
                    if (!trigger) PushOut(ra, rb, up, down);
                    if (contacts.Add((a, b))) began.Add((a, b));
                }
            // Only enter messages are sent; Unity also sends the Stay and Exit messages.
            foreach ((Collider a, Collider b) in began)
            {
                Notify(a, b);
                Notify(b, a);
            }
        }

        // Moves the dynamic body (or both, half each) out along the axis of least depth and stops its velocity into the other.
        static void PushOut(Rigidbody ra, Rigidbody rb, Vector3 up, Vector3 down)
        {
            float[] depth = { up.x, up.y, up.z, down.x, down.y, down.z };
            int k = System.Array.IndexOf(depth, depth.Min());
            Vector3 axis = Vector3.zero;
            if (k % 3 == 0) axis.x = 1f; else if (k % 3 == 1) axis.y = 1f; else axis.z = 1f;
            if (k >= 3) axis = -axis;
            float share = Dynamic(ra) && Dynamic(rb) ? 0.5f : 1f;
            Move(ra, axis, depth[k] * share);
            Move(rb, -axis, depth[k] * share);
        }

        static void Move(Rigidbody body, Vector3 axis, float distance)
        {
            if (!Dynamic(body)) return;
            body.transform.position += axis * distance;
            float into = Vector3.Dot(body.velocity, axis);
            if (into < 0f) body.velocity -= axis * into;
        }

        static void Notify(Collider self, Collider other)
        {
            object arg = other;
            if (!self.isTrigger && !other.isTrigger)
                arg = new Collision { collider = other };
            string message = arg is Collision ? "OnCollisionEnter" : "OnTriggerEnter";
            Engine.SendToObject(self.gameObject, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, arg);
        }
    }
}
