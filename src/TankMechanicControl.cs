/*
 * Drives a tracked vehicle by turning the hinge-joint motors of its left and right wheels. Update
 * reads the touch joystick and turns it into a target wheel velocity and a 0 to 1 share for each
 * side. FixedUpdate then applies those values to the hinge motors. Motor force comes from
 * engine_torque, set in Start and again through SetEngineHP. EngineFailed stops the wheels and
 * removes this component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TankMechanicControl : MonoBehaviour {

    Transform t;
    float x;
    float throttle;
	float targetVel;
	float motor_force = 100;

	public float leftWheelControl;
	public float rightWheelControl;

	public Transform tCG;
	public Rigidbody mainRig;
	public HingeJoint[] wheels_L;
	public HingeJoint[] wheels_R;
	public float speed;
	public float maxWheelVelocity = 1500;
	public float engine_torque = 240;
	public float maxSpeed_ms = 13.0f;
	public bool engineRunning = true;
	public float wheelBrakeTorque = 30.0f;

	public string speed_unit = "mph";
	public float conv_factor = 2.23694f; // mph = 2.23694
	public TrackAnimation trackAnimation;
	AdvancedTouchControlController advControl;
	float wheel_circumsphere;
	StatTextManager statsTextMan;

	public bool isAI;
	void SetAIAircraft()
	{
		isAI = true;
	}

	void Start () {

		ApplyMotorForce();

		advControl = FindObjectOfType(typeof(AdvancedTouchControlController)) as AdvancedTouchControlController;
		advControl.textSPEEDUnit.text = speed_unit;
		t = transform;
		
		// CG fix
		mainRig.centerOfMass = tCG.localPosition;

        AdvancedTouchControlController._AccelerometerCalibrate();

		if (!isAI) {
			statsTextMan = (StatTextManager) FindObjectOfType(typeof(StatTextManager));

		}

		// Halves the configured top speed: the default 13 m/s becomes 6.5.
		maxSpeed_ms = maxSpeed_ms * 0.5f;

		TerrainPhysicsFriction _TPF = FindObjectOfType(typeof(TerrainPhysicsFriction)) as TerrainPhysicsFriction;
		if (_TPF) {
			// Terrain friction scales the top wheel velocity for the whole run.
			maxWheelVelocity = maxWheelVelocity * _TPF.terrainPhysicsFrictionFactor;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// An AI tank takes neither the player's joystick nor the player's HUD speed.
		if (isAI)
			return;
		// Caps the displayed speed at 10 above the limit; conv_factor turns m/s into the shown
		// unit.
		speed = Mathf.Min(mainRig.velocity.magnitude, maxSpeed_ms + 10);
		advControl.textSPEED.text = Mathf.RoundToInt(speed * conv_factor).ToString();

        // Vehicle Input
        Vector2 v2_External = AdvancedTouchControlController.vehicle_joyStick;

        // Steering is halved and throttle ignores direction: joystick (0.4, 1) gives x 0.2 and
        // throttle 1, so left is 1 and right 0.8.
        x = v2_External.x * 0.5f;
        throttle = Mathf.Abs(v2_External.y);
        // Backwards
        if (v2_External.y <= -0.2f)
        {
            targetVel = -maxWheelVelocity * 0.5f;
            // In reverse, steering is mirrored and the wheels spin back at half the top velocity,
            // such as -750 from 1500.
            x = -x;
        }
        else
        {
            targetVel = maxWheelVelocity;
        }

        leftWheelControl = Mathf.Clamp(throttle + x, 0f, 1f);
        rightWheelControl = Mathf.Clamp(throttle - x, 0f, 1f);

        // Vehicle Speed limits
        if (speed > maxSpeed_ms) {
			// Above the limit the target drops to 75 percent, so the tank keeps driving but is
			// pushed less hard.
			targetVel = targetVel * 0.75f;
		}

	}

	void FixedUpdate () {
   	    SpinWheel(targetVel * leftWheelControl, wheels_L);
	    SpinWheel(targetVel * rightWheelControl, wheels_R);
	}

	void SpinWheel(float targetVel, HingeJoint[] hinges)
	{
		for (int i = 0; i < hinges.Length; i++)
		{
			JointMotor motor = hinges[i].motor;
			// A zero target below 2 m/s switches on the hinge limits, which holds the wheels
			// still.
			if (targetVel == 0.0f && speed < 2.0f) {
				hinges[i].useLimits = true;
			}
			else {
				hinges[i].useLimits = false;
			}
			motor.targetVelocity = targetVel;
			motor.force = motor_force;
			hinges[i].motor = motor;
		}
	}

	void EngineFailed()
	{
		if (statsTextMan) {
			statsTextMan.AddText("Engine Damaged");
		}
		SpinWheel(0.0f, wheels_L);
		SpinWheel(0.0f, wheels_R);
        trackAnimation.BroadcastMessage("EngineFailed");
        // Removing this component ends Update and FixedUpdate, so the wheels stay at the zero
        // target.
        Destroy (GetComponent<TankMechanicControl>());
	}

	void SetEngineHP(float hp)
	{
		engine_torque = hp;
		ApplyMotorForce();
	}

	void ApplyMotorForce()
	{
		// The default torque of 240 gives a motor force of 12000.
		motor_force = engine_torque * 50;
	}
}
