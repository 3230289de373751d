// Stand-in for Unity's UnityEngine.WheelCollider and WheelHit, written for this project.
using System;

namespace UnityEngine
{
    public struct WheelHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float force { get; set; }
    }

    /// The wheel hangs from its centre down the object's -up axis. Its ground test is a ray of
    /// suspensionDistance + radius against other colliders' bounds. Each physics step, on the ground, the suspension
    /// spring and damper push the body up at the contact, the motor
    /// pushes the body along the wheel's heading (motorTorque / radius, level with the centre of mass) and the brake holds it back (brakeTorque / radius,
    /// never past a stop), and the tyre grips against sliding sideways (up to the suspension's load); rpm follows the body's speed along the heading, and dies away by wheelDampingRate in the air.
    public class WheelCollider : Collider
    {
        float m_SpinAngle, m_Compression, m_CompressionSpeed;
        float m_SubstepSpeedThreshold = 5f;
        int m_StepsBelow = 5, m_StepsAbove = 5;

        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public JointSpring suspensionSpring { get; set; } = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float wheelDampingRate { get; set; } = 0.25f;
        public float rpm { get; private set; }

        public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold)
        {
            m_SubstepSpeedThreshold = speedThreshold;
            m_StepsBelow = stepsBelowThreshold;
            m_StepsAbove = stepsAboveThreshold;
        }

        internal override Bounds WorldBounds()
        {
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * MaxScale(transform)));
        }

        Vector3 Heading { get { return transform.rotation * Quaternion.Euler(0f, steerAngle, 0f) * Vector3.forward; } }

        bool Ground(out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Vector3 origin = transform.TransformPoint(center);
            Vector3 down = -transform.up;
            float best = suspensionDistance + radius;
            bool found = false;
            Rigidbody own = attachedRigidbody;
            foreach (var c in FindObjectsOfType<Collider>())
            {
                if (c == this || !c.enabled || c.isTrigger || c is WheelCollider || Physics.IsIgnored(this, c)) continue;
                if (own != null && c.attachedRigidbody == own) continue;
                float d;
                Vector3 n;
                if (Physics.RayBox(c.bounds, origin, down, out d, out n) && d <= best)
                {
                    best = d;
                    found = true;
                    hit = new RaycastHit { m_Collider = c, point = origin + down * d, normal = n, distance = d };
                }
            }
            return found;
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            RaycastHit rh;
            if (!Ground(out rh)) return false;
            float compression = Mathf.Clamp(suspensionDistance + radius - rh.distance, 0f, suspensionDistance);
            JointSpring s = suspensionSpring;
            hit.collider = rh.collider;
            hit.point = rh.point;
            hit.normal = rh.normal;
            hit.force = Math.Max(0f, s.spring * compression + s.damper * m_CompressionSpeed);
            return true;
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            RaycastHit rh;
            float drop = Ground(out rh) ? Mathf.Clamp(rh.distance - radius, 0f, suspensionDistance) : suspensionDistance;
            pos = transform.TransformPoint(center) - transform.up * drop;
            quat = transform.rotation * Quaternion.Euler(m_SpinAngle, steerAngle, 0f);
        }

        internal void Step(float dt)
        {
            RaycastHit rh;
            bool grounded = Ground(out rh);
            Rigidbody body = attachedRigidbody;
            Vector3 heading = Heading;
            float r = Math.Max(radius, 1e-4f);
            float compression = grounded ? Mathf.Clamp(suspensionDistance + radius - rh.distance, 0f, suspensionDistance) : 0f;
            m_CompressionSpeed = dt > 0f ? (compression - m_Compression) / dt : 0f;
            m_Compression = compression;
            if (grounded)
            {
                Vector3 v = body != null ? body.velocity + Vector3.Cross(body.angularVelocity, rh.point - body.worldCenterOfMass) : Vector3.zero;
                float speed = Vector3.Dot(v, heading);
                rpm = speed / (2f * Mathf.PI * r) * 60f;
                if (body != null && !body.isKinematic && dt > 0f)
                {
                    // The suspension holds the body up: spring on the compression, damper on its speed, never pulling.
                    JointSpring s = suspensionSpring;
                    float hold = Math.Max(0f, s.spring * compression + s.damper * m_CompressionSpeed);
                    if (hold > 0f) body.AddForceAtPosition(transform.up * hold, rh.point);
                    float push = motorTorque / r;
                    int wheels = Math.Max(1, body.GetComponentsInChildren<WheelCollider>().Length);
                    if (brakeTorque > 0f && speed != 0f)
                    {
                        float stop = Math.Abs(speed) * body.mass / dt / wheels;
                        push -= Math.Sign(speed) * Math.Min(brakeTorque / r, stop);
                    }
                    // Applied level with the centre of mass: with no ground contact solved, a push from below would tip the body over.
                    Vector3 up = transform.up;
                    Vector3 at = rh.point + up * Vector3.Dot(body.worldCenterOfMass - rh.point, up);
                    if (push != 0f) body.AddForceAtPosition(heading * push, at);
                    // Sideways grip: the tyre holds against sliding across its heading, up to the load on it.
                    Vector3 side = Vector3.Cross(up, heading).normalized;
                    float slip = Vector3.Dot(v, side);
                    if (slip != 0f) body.AddForceAtPosition(side * (-Math.Sign(slip) * Math.Min(Math.Abs(slip) * body.mass / dt / wheels, hold)), at);
                }
            }
            else
            {
                rpm *= Math.Max(0f, 1f - wheelDampingRate * dt);
            }
            m_SpinAngle = Mathf.Repeat(m_SpinAngle + rpm * 6f * dt, 360f);
        }
    }
}
