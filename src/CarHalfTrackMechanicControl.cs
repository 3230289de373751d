/*
 * Drives hinge-joint wheels from the throttle that the linked CarMechanicControl sets, updating
 * each joint's motor target velocity and force every frame.
 */
using UnityEngine;

public class CarHalfTrackMechanicControl : MonoBehaviour
{
	public CarMechanicControl carMechanicControl;

	public Rigidbody mainRig;
	public float speed;
	public float maxSpeed_ms = 13f;
	
	public HingeJoint[] wheels;

	public float throttle;
	public float targetVel;

	public float engine_torque = 240f;//240Nm
	public float maxWheelVelocity = 1500f;
	float motor_force = 100f;

	void Start ()
	{
		ApplyMotorForce ();
	}

	void Update ()
	{
		// Speed is capped at maxSpeed_ms + 10 before use.
		speed = Mathf.Min (mainRig.velocity.magnitude, maxSpeed_ms + 10f);

		throttle = carMechanicControl.throttle;

		// Reverse beyond -0.2 halves the target, and above maxSpeed_ms it loses a quarter, so 1500
		// becomes 1125.
		if (throttle <= -0.2f) {
			targetVel = maxWheelVelocity * 0.5f;
		} else {
			targetVel = maxWheelVelocity;
		}

		if (speed > maxSpeed_ms)
			targetVel = targetVel * 0.75f;

		SpinWheel (targetVel * throttle, wheels);
	}

	void SpinWheel (float targetVel, HingeJoint[] hinges)
	{	

		foreach (HingeJoint joint in hinges) {
			JointMotor motor = joint.motor;

			// Joint limits hold a wheel only when there is no drive and the body moves under 2
			// m/s.
			if (targetVel == 0f && speed < 2f) {
				joint.useLimits = true;
			} else {
				joint.useLimits = false;
			}


			motor.force = motor_force;

			motor.targetVelocity = targetVel;

			joint.motor = motor;
		}
	}

	void ApplyMotorForce ()
	{
		// The default of 240 × 50 gives a motor force of 12000.
		motor_force = engine_torque * 50f;
	}
}
