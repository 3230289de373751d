// Stand-in for Unity's UnityEngine.Physics (with RaycastHit, Collision and ContactPoint), written for this project.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point, m_Normal;
        internal Collider m_This, m_Other;
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public Collider thisCollider { get { return m_This; } }
        public Collider otherCollider { get { return m_Other; } }
    }

    /// What a receiver of OnCollisionEnter/Stay is told about the other side.
    public class Collision
    {
        internal Collider m_Collider;
        internal Vector3 m_RelativeVelocity;
        internal ContactPoint[] m_Contacts;
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider.attachedRigidbody; } }
        public GameObject gameObject { get { return m_Collider.gameObject; } }
        public Transform transform { get { return m_Collider.transform; } }
        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
    }

    public static class Physics
    {
        const int AllLayers = -1;
        const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"

        static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity { get; set; } = DefaultGravity;
        public static bool queriesHitTriggers { get; set; } = true;

        static readonly HashSet<Pair> s_Ignored = new HashSet<Pair>();
        static Dictionary<Pair, bool> s_Touching = new Dictionary<Pair, bool>();   // pair -> is a trigger pair

        static Physics()
        {
            Engine.Resetting += () =>
            {
                gravity = DefaultGravity;
                queriesHitTriggers = true;
                s_Ignored.Clear();
                s_Touching.Clear();
            };
        }

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Cast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }

        /// Colliders whose world bounds reach into the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (Queryable(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            var p = new Pair(collider1, collider2);
            if (ignore) s_Ignored.Add(p); else s_Ignored.Remove(p);
        }
        internal static bool IsIgnored(Collider a, Collider b) { return s_Ignored.Count > 0 && s_Ignored.Contains(new Pair(a, b)); }

        static bool Queryable(Collider c, int layerMask)
        {
            return c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && (queriesHitTriggers || !c.isTrigger);
        }

        /// Nearest hit on the colliders' bounds; as Unity, a collider the ray starts inside is not hit.
        static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // Unlike Unity, which tests each collider's actual shape (sphere, capsule, mesh
            // triangles), this stub hits only the axis-aligned world bounds box. A ray can
            // therefore report a hit at the box corner of a sphere or a rotated box, and the
            // normal it gives is always a box face axis.
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!Queryable(c, layerMask)) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float d;
                Vector3 n;
                if (RayBox(b, origin, dir, out d, out n) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { m_Collider = c, point = origin + dir * d, normal = n, distance = d };
                }
            }
            return found;
        }

        /// Slab test: distance to the box along a unit direction and the normal of the face entered.
        internal static bool RayBox(Bounds b, Vector3 o, Vector3 d, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = -d;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            if (tmin > 0f && axis >= 0)
            {
                distance = tmin;
                normal = Vector3.zero;
                normal[axis] = d[axis] > 0f ? -1f : 1f;
            }
            return true;
        }

        // ---- the step ----

        /// One fixed step: wheels, then every body's forces into velocity and position, then trigger and collision messages.
        public static void Simulate(float step)
        {
            foreach (var w in Object.FindObjectsOfType<WheelCollider>()) w.Step(step);
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(step);
            Contacts();
        }

        /// <summary>
        /// This stub only sends trigger and collision messages and never pushes overlapping bodies
        /// apart or changes their velocities here, unlike Unity's simulation, which resolves
        /// contacts. Overlap is tested on bounds boxes, not on real shapes.
        /// </summary>
        static void Contacts()
        {
            var cols = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.enabled) cols.Add(c);
            int n = cols.Count;
            var bounds = new Bounds[n];
            var bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++) { bounds[i] = cols[i].bounds; bodies[i] = cols[i].attachedRigidbody; }

            var now = new Dictionary<Pair, bool>();
            var events = new List<Action>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? (ra == null && rb == null) : !(Dynamic(ra) || Dynamic(rb))) continue;
                    if (!bounds[i].Intersects(bounds[j]) || IsIgnored(a, b)) continue;
                    var p = new Pair(a, b);
                    now[p] = trigger;
                    bool was;
                    bool stay = s_Touching.TryGetValue(p, out was) && was == trigger;
                    if (trigger)
                    {
                        string msg = stay ? "OnTriggerStay" : "OnTriggerEnter";
                        events.Add(() => { Send(a, ra, msg, b); Send(b, rb, msg, a); });
                    }
                    else
                    {
                        string msg = stay ? "OnCollisionStay" : "OnCollisionEnter";
                        Bounds ba = bounds[i], bb = bounds[j];
                        events.Add(() =>
                        {
                            Send(a, ra, msg, MakeCollision(a, ra, ba, b, rb, bb));
                            Send(b, rb, msg, MakeCollision(b, rb, bb, a, ra, ba));
                        });
                    }
                }
            foreach (var kv in s_Touching)
            {
                // Only trigger pairs get an exit message in this stub. A collision pair that stops
                // touching just drops out of s_Touching and sends nothing, whereas Unity sends
                // OnCollisionExit.
                if (!kv.Value || now.ContainsKey(kv.Key)) continue;
                Collider a = kv.Key.a, b = kv.Key.b;
                // As Unity, a pair ended by disabling or destroying a side sends no exit.
                if (!Alive(a) || !Alive(b)) continue;
                events.Add(() => { Send(a, a.attachedRigidbody, "OnTriggerExit", b); Send(b, b.attachedRigidbody, "OnTriggerExit", a); });
            }
            s_Touching = now;
            foreach (var e in events) e();
        }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }
        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static void Send(Collider c, Rigidbody rb, string msg, object arg)
        {
            if (c == null) return;
            GameObject go = c.gameObject;
            go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        /// The side "self" is told: the other collider, the velocity of the other relative to it, and one contact
        /// at the centre of the bounds' overlap, its normal along the axis of least overlap, pointing from the other to self.
        static Collision MakeCollision(Collider self, Rigidbody selfBody, Bounds selfBounds, Collider other, Rigidbody otherBody, Bounds otherBounds)
        {
            Vector3 lo = Vector3.Max(selfBounds.min, otherBounds.min), hi = Vector3.Min(selfBounds.max, otherBounds.max);
            Vector3 overlap = hi - lo;
            int axis = 0;
            for (int i = 1; i < 3; i++) if (overlap[i] < overlap[axis]) axis = i;
            Vector3 normal = Vector3.zero;
            normal[axis] = selfBounds.center[axis] >= otherBounds.center[axis] ? 1f : -1f;
            Vector3 vs = selfBody != null ? selfBody.velocity : Vector3.zero;
            Vector3 vo = otherBody != null ? otherBody.velocity : Vector3.zero;
            var contact = new ContactPoint { m_Point = (lo + hi) * 0.5f, m_Normal = normal, m_This = self, m_Other = other };
            return new Collision { m_Collider = other, m_RelativeVelocity = vo - vs, m_Contacts = new[] { contact } };
        }

        /// An unordered pair of colliders, compared by reference.
        struct Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }
            public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }
    }
}
