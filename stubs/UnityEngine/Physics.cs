// Stand-in for Unity's physics: rigidbody motion, box colliders with trigger and collision enter, Raycast and OverlapSphere.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        [SerializeField] bool kinematic;

        /// <summary>A kinematic body has no velocity: setting it stops the body.</summary>
        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        /// <summary>A force acts for one physics step, whatever the time scale.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Engine.FrameTime; break;
                case ForceMode.Acceleration: velocity += force * Engine.FrameTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque * Engine.FrameTime; }
    }

    public class ConstantForce : Component
    {
        public Vector3 force;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        protected virtual Vector3 Size { get { return Vector3.one; } }

        public Bounds bounds { get { return new Bounds(transform.position + center, Size); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        protected override Vector3 Size { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        protected override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<long> touching = new HashSet<long>();

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Engine.All<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float enter = 0, exit = float.PositiveInfinity;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (d[i] == 0)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) enter = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, distance = enter, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                Bounds b = c.bounds;
                Vector3 closest = Vector3.From(System.Numerics.Vector3.Clamp(position.Numeric, b.min.Numeric, b.max.Numeric));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        /// <summary>Moves the rigidbodies, then sends the enter messages of pairs that start to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.All<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                ConstantForce constant = rb.GetComponent<ConstantForce>();
                if (constant != null) rb.velocity += constant.force / rb.mass * dt;
                rb.transform.position += rb.velocity * dt;
            }
            Collider[] all = Colliders(-1).ToArray();
            var now = new HashSet<long>();
            var entered = new List<Collider[]>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    long key = (long)a.GetInstanceID() << 32 | (uint)b.GetInstanceID();
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(new[] { a, b });
                }
            }
            touching = now;
            foreach (Collider[] pair in entered)
            {
                Collider a = pair[0], b = pair[1];
                if (!a || !b || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    Bounds x = a.bounds, y = b.bounds;
                    System.Numerics.Vector3 lo = System.Numerics.Vector3.Max(x.min.Numeric, y.min.Numeric), hi = System.Numerics.Vector3.Min(x.max.Numeric, y.max.Numeric);
                    ContactPoint[] contacts = { new ContactPoint { point = Vector3.From((lo + hi) * 0.5f) } };
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b, contacts = contacts });
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a, contacts = contacts });
                }
            }
        }
    }
}
