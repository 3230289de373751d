/*
 * Sets the wheel's brake and motor torque each frame for player aircraft only, based on throttle,
 * pitch rate, forward airspeed and height above ground. AI aircraft leave the wheel untouched.
 */
using UnityEngine;

public class WheelBrake : MonoBehaviour {
	
	public SimAircraft aircraft;
	public SimAircraftControl	aircraftControl;
	
	public WheelCollider wc;

	public float maxBrakeTorque = 250;
	public float minBrakeTorque;
	
	TouchReceiver touchBrakeButton;
	public float targetBrakeTorque;
	
	float throttle_min_activated = 0.15f;
	
	public float brakeSense = 1f;
	
	public float maxAirspeed = 25;//m/s
	
	public bool isAI;
	
	// Use this for initialization
	void Start () {
		// Unity's substep settings: 100 steps below a speed threshold of 100, and 10 above it.
		wc.ConfigureVehicleSubsteps(100, 100, 10);
		minBrakeTorque = maxBrakeTorque*0.5f;
	}
	
	void SetAIAircraft() {
		isAI = true;
	}
	
	void Update () {
		if( !isAI ){
			// maximum brake
			if( aircraftControl.inputThrottle < throttle_min_activated && aircraft.vFuseAngularLocal.x <= 0.1f ) {
				// Example: at a throttle of 0.1 and an airspeed of 20 m/s (25 or less), the full
				// maxBrakeTorque of 250 is applied. Above 25 m/s the wheel is left unbraked.
				if( aircraft.fwdAirspeed <= maxAirspeed ){
					targetBrakeTorque = maxBrakeTorque;
				} else {
					targetBrakeTorque = 0;
					wc.motorTorque = -0.000001f; //sudden brake delay to allow wc hit the ground
				}
				wc.brakeTorque = targetBrakeTorque;
			} else if (aircraft.altitudeAGL < 50) {
				wc.brakeTorque = 0;
				wc.motorTorque = -0.000001f;
			} else {
				// Above 50 m with throttle applied, the large torque holds the wheel still.
				wc.brakeTorque = 10000f;
			}
		}
	}
}
