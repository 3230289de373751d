// Stand-in for Unity's colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, CharacterController)
// and PhysicMaterial, written for this project.
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
    }

    /// Queries and contacts use the collider's world-space bounds (an axis-aligned box).
    public class Collider : Component
    {
        PhysicMaterial m_Material;
        bool m_MaterialInstanced;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public PhysicMaterial sharedMaterial { get { return m_Material; } set { m_Material = value; m_MaterialInstanced = false; } }
        /// As Unity: the first read gives this collider its own copy, named "<name> (Instance)".
        public PhysicMaterial material
        {
            get
            {
                if (!m_MaterialInstanced)
                {
                    var src = m_Material;
                    var inst = new PhysicMaterial((src != null ? src.name : "Default") + " (Instance)");
                    if (src != null) { inst.dynamicFriction = src.dynamicFriction; inst.staticFriction = src.staticFriction; inst.bounciness = src.bounciness; }
                    m_Material = inst;
                    m_MaterialInstanced = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_MaterialInstanced = true; }
        }

        /// The first Rigidbody on this object or a parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// World space; empty when the collider is disabled or its object inactive, as Unity's.
        public Bounds bounds
        {
            get { return enabled && gameObject.activeInHierarchy ? WorldBounds() : new Bounds(); }
        }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        /// A local box (centre, size) turned and scaled by the transform, enclosed in an axis-aligned box.
        internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale;
            Vector3 e = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.TransformPoint(center), ext * 2f);
        }

        internal static float MaxScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() { return BoxBounds(transform, center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds WorldBounds()
        {
            float r = radius * MaxScale(transform);
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// 0 = X, 1 = Y, 2 = Z.
        public int direction { get; set; } = 1;
        internal override Bounds WorldBounds()
        {
            Vector3 size = Vector3.one * (2f * radius);
            size[Mathf.Clamp(direction, 0, 2)] = Math.Max(height, 2f * radius);
            return BoxBounds(transform, center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds WorldBounds()
        {
            if (sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
            Bounds b = sharedMesh.bounds;
            return BoxBounds(transform, b.center, b.size);
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// Move shifts the transform; it lands on (and is lifted onto) the top of a collider it comes down onto.
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Bounds WorldBounds()
        {
            return BoxBounds(transform, center, new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius));
        }

        /// <summary>
        /// Unlike Unity's CharacterController, which sweeps its capsule and stops at walls and
        /// ceilings (reporting Sides and Above), this stub always applies the full motion. It only
        /// lifts the controller onto the top of a collider it has come down through, so Below is
        /// the only flag it ever sets. It also sends no OnControllerColliderHit message, which
        /// Unity does send for each hit.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            float before = WorldBounds().min.y;
            transform.position += motion;
            CollisionFlags flags = CollisionFlags.None;
            Rigidbody own = attachedRigidbody;
            foreach (var c in FindObjectsOfType<Collider>())
            {
                if (c == this || !c.enabled || c.isTrigger || Physics.IsIgnored(this, c)) continue;
                if (own != null && c.attachedRigidbody == own) continue;
                Bounds me = WorldBounds(), other = c.bounds;
                bool across = me.min.x <= other.max.x && me.max.x >= other.min.x && me.min.z <= other.max.z && me.max.z >= other.min.z;
                float top = other.max.y;
                if (across && before >= top - 1e-3f && me.min.y <= top)
                {
                    transform.position += new Vector3(0f, top - me.min.y, 0f);
                    flags |= CollisionFlags.Below;
                }
            }
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }
    }
}
