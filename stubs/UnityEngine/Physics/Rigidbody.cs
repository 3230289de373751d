// Stand-in for Unity's UnityEngine.Rigidbody (with RigidbodyConstraints and CollisionDetectionMode), written for this project.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }

    /// A body that Physics.Simulate moves: forces and torques gathered since the last step are turned into
    /// velocity (with gravity, drag and constraints), then the transform is moved. No contacts are solved.
    public class Rigidbody : Component
    {
        /// <summary>
        /// A fixed limit in this stub. Unity uses the same default but exposes it as the settable
        /// maxAngularVelocity property.
        /// </summary>
        const float MaxAngularVelocity = 7f;   // Unity's default limit, in radians per second

        float m_Mass = 1f;
        Vector3 m_Force, m_Torque;
        Vector3 m_CenterOfMass;
        bool m_CenterOfMassSet;

        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(value, 1e-7f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// Stored but never read here, so no continuous collision detection runs, unlike Unity.
        /// </summary>
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value) constraints |= RigidbodyConstraints.FreezeRotation;
                else constraints &= ~RigidbodyConstraints.FreezeRotation;
            }
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// Local space. Until set, the mean of the attached colliders' centres (the origin if there are none).
        public Vector3 centerOfMass
        {
            get { return m_CenterOfMassSet ? m_CenterOfMass : AutoCenterOfMass(); }
            set { m_CenterOfMass = value; m_CenterOfMassSet = true; }
        }
        public void ResetCenterOfMass() { m_CenterOfMassSet = false; }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        /// <summary>
        /// There is no ForceMode argument, so every force acts as Unity's default ForceMode.Force:
        /// Integrate divides it by mass and scales it by the step. Unity's AddForce also takes
        /// Acceleration, Impulse and VelocityChange.
        /// </summary>
        public void AddForce(Vector3 force) { m_Force += force; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(Vector3 force) { m_Force += transform.TransformDirection(force); }
        public void AddTorque(Vector3 torque) { m_Torque += torque; }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        public void AddRelativeTorque(Vector3 torque) { m_Torque += transform.TransformDirection(torque); }
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            m_Force += force;
            m_Torque += Vector3.Cross(position - worldCenterOfMass, force);
        }

        Collider[] OwnColliders()
        {
            var list = new System.Collections.Generic.List<Collider>();
            foreach (var c in GetComponentsInChildren<Collider>())
                if (c.enabled && c.attachedRigidbody == this) list.Add(c);
            return list.ToArray();
        }

        Vector3 AutoCenterOfMass()
        {
            var cols = OwnColliders();
            if (cols.Length == 0) return Vector3.zero;
            Vector3 sum = Vector3.zero;
            foreach (var c in cols) sum += c.bounds.center;
            return transform.InverseTransformPoint(sum / cols.Length);
        }

        /// Principal moments in the body's axes: a solid box the size of the colliders' bounds, seen from the body.
        internal Vector3 InertiaTensor()
        {
            var cols = OwnColliders();
            if (cols.Length == 0) return Vector3.one * (m_Mass / 6f);   // a unit cube
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Bounds local = new Bounds();
            bool first = true;
            foreach (var c in cols)
            {
                Bounds w = c.bounds;
                Vector3 ctr = inv * (w.center - transform.position);
                Vector3 e = inv * w.extents;
                Bounds b = new Bounds(ctr, new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z)) * 2f);
                if (first) { local = b; first = false; } else local.Encapsulate(b);
            }
            Vector3 s = local.size;
            float k = m_Mass / 12f;
            return new Vector3(
                Math.Max(k * (s.y * s.y + s.z * s.z), 1e-4f),
                Math.Max(k * (s.x * s.x + s.z * s.z), 1e-4f),
                Math.Max(k * (s.x * s.x + s.y * s.y), 1e-4f));
        }

        /// <summary>
        /// Runs every step with no sleeping state. Unity lets slow bodies sleep and offers Sleep,
        /// WakeUp and IsSleeping.
        /// </summary>
        internal void Integrate(float dt)
        {
            Vector3 force = m_Force, torque = m_Torque;
            m_Force = Vector3.zero;
            m_Torque = Vector3.zero;
            if (isKinematic || dt <= 0f) return;

            Vector3 com = worldCenterOfMass;
            Vector3 v = velocity + (force / m_Mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;

            Quaternion rot = transform.rotation;
            Vector3 inertia = InertiaTensor();
            Vector3 tl = Quaternion.Inverse(rot) * torque;
            Vector3 w = angularVelocity + rot * new Vector3(tl.x / inertia.x, tl.y / inertia.y, tl.z / inertia.z) * dt;

            v *= Math.Max(0f, 1f - drag * dt);
            w *= Math.Max(0f, 1f - angularDrag * dt);
            if (w.magnitude > MaxAngularVelocity) w = w.normalized * MaxAngularVelocity;

            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            velocity = v;
            angularVelocity = w;

            // Turn about the centre of mass, then move.
            Vector3 pos = transform.position;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
            {
                Quaternion dq = Quaternion.AngleAxis(angle, w);
                transform.rotation = Quaternion.Normalize(dq * rot);
                pos = com + dq * (pos - com);
            }
            transform.position = pos + v * dt;
        }
    }
}
