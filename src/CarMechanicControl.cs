/*
 * Drives a WheelCollider car from the shared touch joystick. Start sets the centre of mass and
 * wheel substeps, halves the top speed, and scales engine power by any terrain friction factor.
 * FixedUpdate then shows the speed, steers, and applies motor or brake torque per axle. The
 * throttle it stores is read by the half-track and sound components.
 */
using UnityEngine;



public class CarMechanicControl : MonoBehaviour
{
	public float x;
	public float throttle;
	private AdvancedTouchControlController advControl;

	public Rigidbody mainRig;
	public float speed;

	public float maxSpeed_ms = 13f;
	public string speed_unit = "mph";
	/// <summary>
	/// 2.23694 converts m/s to mph for the speed display.
	/// </summary>
	public float conv_factor = 2.23694f;

	public float engine_HP = 90;//HP

	public WheelCollider[] tractionWheels_Front;
	public WheelCollider[] tractionWheels_Rear;
	public WheelCollider[] steeringWheels;
	public float maxSteeringAngle = 20f;

	public Transform tCG;

	private float maxBrakeTorque = 1f;

	public Transform tSteeringWheel;

	void Start ()
	{
		if (tCG) {
			mainRig.centerOfMass = tCG.localPosition;
		}

		// An AdvancedTouchControlController must exist in the scene, because its speed texts are
		// written here and on every physics step.
		advControl = FindObjectOfType<AdvancedTouchControlController> ();
		advControl.textSPEEDUnit.text = speed_unit;

		foreach (WheelCollider wheels in tractionWheels_Front) {
			wheels.ConfigureVehicleSubsteps (1f, 20, 20);
		}

		foreach (WheelCollider wheels in tractionWheels_Rear) {
			wheels.ConfigureVehicleSubsteps (1f, 20, 20);
		}

		foreach (WheelCollider wheels in steeringWheels) {
			wheels.ConfigureVehicleSubsteps (1f, 20, 20);
		}

		// It is halved once at start, so an inspector value of 13 gives a 6.5 m/s cutoff.
		maxSpeed_ms = maxSpeed_ms * 0.5f;

		TerrainPhysicsFriction friction = FindObjectOfType<TerrainPhysicsFriction> ();
		if (friction) {
			engine_HP = engine_HP * friction.terrainPhysicsFrictionFactor;
		}
	}

	void FixedUpdate ()
	{
		speed = mainRig.velocity.magnitude;
		advControl.textSPEED.text = Mathf.RoundToInt (speed * conv_factor).ToString ();

		Vector2 stickInput = AdvancedTouchControlController.vehicle_joyStick;

		// x eases toward stick × max angle × 10, so a full right stick approaches 200 with the
		// default 20.
		x = Mathf.Lerp (x, stickInput.x * maxSteeringAngle * 10f, Time.deltaTime * 3f);

		throttle = stickInput.y;

		// Zero throttle falls in the dead zone, so the wheels brake at or above the cutoff.
		if (speed >= maxSpeed_ms) {
			throttle = 0;
		} 

		foreach (WheelCollider wheels in steeringWheels) {
			// Dividing by twice the speed (at least 1) narrows steering as speed rises: x = 200 at
			// 20 m/s gives 5 degrees, clamped to ±20.
			wheels.steerAngle = Mathf.Clamp (x / Mathf.Max (speed * 2, 1), -maxSteeringAngle, maxSteeringAngle);
			if (tSteeringWheel)
				tSteeringWheel.localEulerAngles = new Vector3 (0, wheels.steerAngle * 10f, 0);
		}

		foreach (WheelCollider wheel in tractionWheels_Front) {
			ApplyPowerToWheel (wheel, 2500f);
		}

		foreach (WheelCollider wheel in tractionWheels_Rear) {
			ApplyPowerToWheel (wheel, 1500f);
		}
	}

	void ApplyPowerToWheel (WheelCollider wheel, float maxBrakeTorque)
	{
		// In the ±0.1 dead zone the motor is off and the wheel brakes with the torque passed in: 2500
		// front, 1500 rear.
		if (Mathf.Abs (throttle) <= 0.1f) {
			wheel.brakeTorque = maxBrakeTorque;
			wheel.motorTorque = 0f;
		} else {
			wheel.brakeTorque = 0f;
			// Motor torque is HP × throttle × 20, so 90 HP at full stick gives 1800.
			wheel.motorTorque = engine_HP * throttle * 20f;
		}
	}

	void SetEngineHP (float hp)
	{
		engine_HP = hp;
	}
}
