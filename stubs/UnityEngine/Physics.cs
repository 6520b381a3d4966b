// Stand-in for the game engine's physics, plain: colliders are boxes (rotation ignored), bodies move by
// their velocity, and first overlaps send trigger or collision messages. No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        static int nextId;
        internal readonly int id = ++nextId;
        public bool enabled = true;
        public bool isTrigger;

        internal virtual void GetBox(out Vector3 center, out Vector3 extents)
        {
            center = transform.position;
            extents = Vector3.zero;
        }

        internal bool Contains(Vector3 p)
        {
            Vector3 c, e;
            GetBox(out c, out e);
            return Math.Abs(p.x - c.x) < e.x && Math.Abs(p.y - c.y) < e.y && Math.Abs(p.z - c.z) < e.z;
        }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void GetBox(out Vector3 c, out Vector3 extents)
        {
            c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
            extents = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void GetBox(out Vector3 c, out Vector3 extents)
        {
            c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            extents = new Vector3(r, r, r);
        }
    }

    public enum ForceMode { VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored and the force is added straight to velocity, as Unity does only
            // for VelocityChange; Unity's other modes scale by mass or time.
            velocity += force;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            return Raycast(ray.origin, ray.direction, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d.magnitude == 0) return false;
            float best = float.PositiveInfinity;
            foreach (Collider col in Colliders(DefaultRaycastLayers))
            {
                if (col.Contains(origin)) continue;
                Vector3 c, e;
                col.GetBox(out c, out e);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Get(origin, axis), dir = Get(d, axis), lo = Get(c, axis) - Get(e, axis), hi = Get(c, axis) + Get(e, axis);
                    if (Math.Abs(dir) < 1e-7f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                    if (t1 > near) { near = t1; normal = Axis(axis, dir > 0 ? -1 : 1); }
                    far = Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || near < 0 || near >= best) continue;
                best = near;
                hit = new RaycastHit { point = origin + d * near, normal = normal, distance = near, collider = col };
            }
            return hit.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return OverlapSphere(position, radius, layerMask).Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider col in Colliders(layerMask))
            {
                Vector3 c, e;
                col.GetBox(out c, out e);
                Vector3 closest = new Vector3(Clamp(position.x, c.x, e.x), Clamp(position.y, c.y, e.y), Clamp(position.z, c.z, e.z));
                if ((closest - position).magnitude <= radius) found.Add(col);
            }
            return found.ToArray();
        }

        internal static void Clear() { touching.Clear(); }

        /// <summary>Moves every body by its velocity, then sends messages for pairs that began to overlap.</summary>
        internal static void Step()
        {
            foreach (GameObject go in Engine.ActiveObjects())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                // Bodies move only by their velocity, with no gravity, unlike Unity, where a
                // Rigidbody falls by default.
                if (rb != null) go.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            List<Collider> all = Colliders(~0);
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.transform.root == b.transform.root || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    Vector3 ca, ea, cb, eb;
                    a.GetBox(out ca, out ea);
                    b.GetBox(out cb, out eb);
                    float best = float.PositiveInfinity;
                    int axis = -1;
                    for (int k = 0; k < 3; k++)
                    {
                        float depth = Get(ea, k) + Get(eb, k) - Math.Abs(Get(ca, k) - Get(cb, k));
                        if (depth <= 0) { axis = -1; break; }
                        if (depth < best) { best = depth; axis = k; }
                    }
                    if (axis < 0) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    // Only first overlaps send a message, so there is no OnTriggerStay,
                    // OnTriggerExit, OnCollisionStay or OnCollisionExit, unlike Unity, which sends
                    // them while pairs touch and when they part.
                    if (touching.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                        continue;
                    }
                    Vector3 toA = Axis(axis, Get(ca, axis) >= Get(cb, axis) ? 1 : -1);
                    // The contact point is the midpoint of the two box centres and the normal
                    // points along the axis of least overlap, unlike Unity, which reports points
                    // on the surfaces that touch. For example, boxes centred at x 0 and x 1 give a
                    // point at x 0.5.
                    Vector3 point = (ca + cb) / 2;
                    Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = toA } } });
                    Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = -toA } } });
                }
            touching = now;
        }

        static void Send(Collider receiver, string message, object arg)
        {
            if (receiver.pendingDestroy || receiver.destroyed) return;
            receiver.gameObject.SendMessage(message, arg);
            Rigidbody rb = receiver.attachedRigidbody;
            if (rb != null && rb.gameObject != receiver.gameObject) rb.gameObject.SendMessage(message, arg);
        }

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.ActiveObjects())
                if ((layerMask & (1 << go.layer)) != 0)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.pendingDestroy) list.Add(col);
            return list;
        }

        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
        static Vector3 Axis(int axis, float sign) { return new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0); }
        static float Clamp(float p, float c, float e) { return Math.Max(c - e, Math.Min(c + e, p)); }
    }
}
