// Stand-in for the Unity engine's physics (UnityEngine): box colliders as world boxes, sphere
// overlaps and rays with layer masks, rigidbodies that fall and move by their velocity each fixed
// step and stop at the face of a solid collider, and the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>
        /// A plain Collider here gives a zero-size box at its transform's position, where Unity
        /// gives the world bounds of the collider's real shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The world box around the turned, scaled box.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 e = Vector3.Scale(transform.lossyScale, size) / 2;
                Quaternion q = transform.rotation;
                Vector3 ex = q * new Vector3(e.x, 0, 0), ey = q * new Vector3(0, e.y, 0), ez = q * new Vector3(0, 0, e.z);
                Vector3 world = new Vector3(
                    Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x),
                    Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y),
                    Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
                return new Bounds(transform.TransformPoint(center), world * 2);
            }
        }
    }

    /// <summary>
    /// Only Force and Impulse exist in this stub; Unity also has Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Force mode scales by a fixed 0.02 and changes velocity at once here; Unity uses
            // Time.fixedDeltaTime and applies added forces in the next physics step.
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * 0.02f;
        }

        /// <summary>Pushes away from the point lowered by upwardsModifier, weaker with distance, none past radius.</summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - (position - Vector3.up * upwardsModifier);
            float distance = (transform.position - position).magnitude;
            if (distance > radius) return;
            AddForce(away.normalized * force * (1 - distance / radius), mode);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float skin = 1e-3f;

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        static IEnumerable<Collider> All()
        {
            foreach (GameObject go in Host.Scene())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled) yield return col;
        }

        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return All().Where(c => InMask(c, layerMask) && Distance(c.bounds, position) <= radius).ToArray();
        }

        static float Distance(Bounds b, Vector3 p)
        {
            Vector3 d = Vector3.zero;
            for (int i = 0; i < 3; i++) d[i] = Math.Max(0, Math.Max(b.min[i] - p[i], p[i] - b.max[i]));
            return d.magnitude;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Every box the ray enters within maxDistance, nearest first; a box that holds the
        /// origin, its surface included, is not hit.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // Rays here test each collider's axis-aligned world box and sort hits by distance;
            // Unity tests the real, possibly turned shape and gives RaycastAll hits in no set
            // order.
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.magnitude == 0) return hits.ToArray();
            foreach (Collider c in All())
            {
                if (!InMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                float enter = 0, exit = float.PositiveInfinity;
                bool inside = true;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                    if (o < lo || o > hi) inside = false;
                    if (d == 0)
                    {
                        if (o < lo || o > hi) enter = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || enter > exit || enter > maxDistance) continue;
                hits.Add(new RaycastHit { collider = c, distance = enter, point = ray.origin + ray.direction * enter });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Overlap(Bounds a, Bounds b, int axis, float margin)
        {
            return a.min[axis] < b.max[axis] + margin && a.max[axis] > b.min[axis] - margin;
        }

        static bool Overlap(Bounds a, Bounds b, float margin)
        {
            return Overlap(a, b, 0, margin) && Overlap(a, b, 1, margin) && Overlap(a, b, 2, margin);
        }

        /// <summary>One fixed step: bodies fall and move, then the messages for the pairs that touch or
        /// that stopped a body.</summary>
        internal static void Step()
        {
            // Bodies here move one axis at a time against other solid colliders' world boxes, stop
            // at their faces with that axis's velocity zeroed, and never turn or bounce, unlike
            // Unity's solver.
            float dt = Time.deltaTime;
            List<Collider> all = All().ToList();
            Dictionary<Collider, Rigidbody> bodyOf = all.ToDictionary(c => c, c => c.body);
            HashSet<(Collider, Collider)> stopped = new HashSet<(Collider, Collider)>();
            foreach (GameObject go in Host.Scene())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic || !go.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                List<Collider> own = all.Where(c => !c.isTrigger && bodyOf[c] == body).ToList();
                List<Collider> solid = all.Where(c => !c.isTrigger && bodyOf[c] != body).ToList();
                Vector3 v = body.velocity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float move = v[axis] * dt;
                    if (move == 0) continue;
                    List<(Collider, Collider, float)> limits = new List<(Collider, Collider, float)>();
                    foreach (Collider mine in own)
                        foreach (Collider other in solid)
                        {
                            Bounds a = mine.bounds, b = other.bounds;
                            float before = move;
                            if (Overlap(a, b, -skin)) continue;
                            if (!Overlap(a, b, (axis + 1) % 3, -skin) || !Overlap(a, b, (axis + 2) % 3, -skin)) continue;
                            if (move > 0 && a.max[axis] <= b.min[axis] + skin) move = Math.Min(move, Math.Max(0, b.min[axis] - a.max[axis]));
                            if (move < 0 && a.min[axis] >= b.max[axis] - skin) move = Math.Max(move, -Math.Max(0, a.min[axis] - b.max[axis]));
                            if (move != before) limits.Add((mine, other, move));
                        }
                    if (move != v[axis] * dt) v[axis] = 0;
                    foreach ((Collider mine, Collider other, float limit) in limits)
                        if (limit == move) stopped.Add((mine, other));
                    Vector3 shift = Vector3.zero;
                    shift[axis] = move;
                    go.transform.position += shift;
                }
                body.velocity = v;
            }
            Contacts(all, bodyOf, stopped);
        }

        static void Contacts(List<Collider> all, Dictionary<Collider, Rigidbody> bodyOf, HashSet<(Collider, Collider)> stopped)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodyOf[a], rb = bodyOf[b];
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (!Overlap(a.bounds, b.bounds, skin) && !stopped.Contains((a, b)) && !stopped.Contains((b, a))) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger, fresh = !touching.Contains((a, b));
                    if (trigger) Message(a, b, fresh ? "OnTriggerEnter" : "OnTriggerStay", false);
                    else Message(a, b, fresh ? "OnCollisionEnter" : "OnCollisionStay", true);
                }
            // Only trigger pairs get an exit message here; Unity also sends OnCollisionExit when
            // solid contact ends.
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a && b) Message(a, b, "OnTriggerExit", false);
            touching = now;
        }

        static void Message(Collider a, Collider b, string method, bool collision)
        {
            // This Collision carries only the other collider, without the contact points and
            // relative velocity Unity fills in.
            Send(a.gameObject, method, collision ? new Collision { collider = b } : (object)b);
            Send(b.gameObject, method, collision ? new Collision { collider = a } : (object)a);
        }

        static void Send(GameObject go, string method, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) m.Send(method, arg);
        }
    }
}
