// Stand-in for Unity's joints (Joint, FixedJoint, HingeJoint, SpringJoint, JointSpring, JointMotor, JointLimits),
// written for this project. They hold what the scripts set; there is no joint solver.
namespace UnityEngine
{
    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct JointMotor
    {
        public float targetVelocity;
        public float force;
    }

    public struct JointLimits
    {
        public float min;
        public float max;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
        public float breakForce { get; set; } = Mathf.Infinity;
    }

    public class FixedJoint : Joint { }

    public class HingeJoint : Joint
    {
        public JointMotor motor { get; set; }
        public JointLimits limits { get; set; }
        public bool useLimits { get; set; }
        public JointSpring spring { get; set; }
    }

    public class SpringJoint : Joint
    {
        public float spring { get; set; } = 10f;
        public float damper { get; set; } = 0.2f;
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
    }
}
