// Stand-in for Unity's physics, kept plain: a BoxCollider is an axis-aligned box (center, size,
// rotation ignored); rays and lines test segments against enabled boxes of active objects; a
// Rigidbody moves by its velocity plus gravity and stops where its path enters another object's box,
// and both objects get OnCollisionEnter (the stepping is in StandIn.Engine).
using System;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Contains(Vector3 p)
        {
            Vector3 c = transform.position + center, h = size / 2f;
            return Math.Abs(p.x - c.x) < h.x && Math.Abs(p.y - c.y) < h.y && Math.Abs(p.z - c.z) < h.z;
        }

        // Fraction (0..1) of the segment a-b where it enters the box, or -1.
        internal float Enter(Vector3 a, Vector3 b)
        {
            Vector3 c = transform.position + center, h = size / 2f, d = b - a;
            float t0 = 0, t1 = 1;
            float[] o = { a.x, a.y, a.z }, dir = { d.x, d.y, d.z }, min = { c.x - h.x, c.y - h.y, c.z - h.z }, max = { c.x + h.x, c.y + h.y, c.z + h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return -1;
                    continue;
                }
                float ta = (min[i] - o[i]) / dir[i], tb = (max[i] - o[i]) / dir[i];
                t0 = Math.Max(t0, Math.Min(ta, tb));
                t1 = Math.Min(t1, Math.Max(ta, tb));
                if (t0 > t1) return -1;
            }
            return t0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }

        // Rotation is not simulated.
        public void AddTorque(Vector3 torque, ForceMode mode) { }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static BoxCollider Cast(Vector3 a, Vector3 b, GameObject ignore, out float fraction)
        {
            BoxCollider best = null;
            fraction = 2;
            foreach (var box in Engine.colliders.ToList())
            {
                if (box == null || !box.enabled || !box.gameObject.activeInHierarchy || box.gameObject == ignore || box.Contains(a)) continue;
                float t = box.Enter(a, b);
                if (t >= 0 && t < fraction)
                {
                    fraction = t;
                    best = box;
                }
            }
            return best;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            Vector3 end = ray.origin + ray.direction * maxDistance;
            float t;
            var box = Cast(ray.origin, end, null, out t);
            hitInfo = box == null ? new RaycastHit() : new RaycastHit { collider = box, point = ray.origin + (end - ray.origin) * t };
            return box != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end)
        {
            float t;
            return Cast(start, end, null, out t) != null;
        }
    }
}
