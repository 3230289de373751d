/*
 * Drives an airbrake once per second from throttle, the X key and forward airspeed, and passes the
 * state to the animation mixer and, by message, to parent receivers. The AirbrakeDeploy flag is
 * the shared state: SlowUpdate sets it through deployAirbrake and retractAirbrake, and Update
 * reads it each frame to fade a sound whose volume follows airspeed.
 */
using UnityEngine;

public class SimAutoAirBrake : MonoBehaviour {
	public AudioSource airbrakeSound;
	public AnimationMixer animationMixer;
	
	public SimAircraftControl aircraftControl;
	public SimAircraft aircraft;

	public float airbrakeControl;
	private float animationSpeed = 5.0f;
	
	private float throttleMinActivate = 0.1f;
	
	public bool NoDeployWhenGearDown; //if true, Airbrake deploy is disabled when the gear is down.

	
	/// <summary>
	/// Deploy and retract speeds differ, so at 375 with throttle above 0.1 neither branch runs and
	/// the brake keeps its state.
	/// </summary>
	public float airspdMinActivate = 385.83f;
	public float airspdMinDeactivate = 365.83f;
	
	
	public bool AirbrakeDeploy = true;
	
	public bool useThrottle = true;
	
	void Start () {
		// Forces a retract three seconds after start, whatever SlowUpdate set at one and two
		// seconds.
		Invoke("SlowStart", 3.0f);
		InvokeRepeating("SlowUpdate", 1.0f, 1.0f);
	}
	
	void SlowStart () {
		retractAirbrake();
	}
	
	void SlowUpdate () {
		if (AirbrakeDeploy) {
		airbrakeControl = 1;
		} else {
		airbrakeControl = 0;
		}
	
		
		if (aircraftControl) {
			if (((aircraftControl.inputThrottle < throttleMinActivate || Input.GetKey (KeyCode.X)) && useThrottle) || aircraft.fwdAirspeed >= airspdMinActivate ) {
				if (NoDeployWhenGearDown && animationMixer.gearDown) {
					retractAirbrake();			
				} else {
					deployAirbrake();			
				}
			} else if ((aircraftControl.inputThrottle < throttleMinActivate && useThrottle) || aircraft.fwdAirspeed < airspdMinDeactivate) {
					retractAirbrake();
					AirbrakeDeploy = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (airbrakeSound) {
			if (AirbrakeDeploy) {
				// The target volume rises with speed: at 125 it is (125 - 25) / 100 = 1.
				airbrakeSound.volume = Mathf.Lerp(airbrakeSound.volume, 1.0f * (aircraft.fwdAirspeed - 25.0F) / 100, Time.deltaTime * 2.0f);
			} else {
				airbrakeSound.volume = Mathf.Lerp(airbrakeSound.volume, 0.0f, Time.deltaTime * 2.0f);
			}
		}
	}
	
	void deployAirbrake() {
		if (animationMixer) {
			animationMixer.AirbrakeDeploy(true, animationSpeed);
		}
		AirbrakeDeploy = true;
		SendMessageUpwards("SendAirbrakeDeploy", SendMessageOptions.DontRequireReceiver);
	}
	
	void retractAirbrake() {
		if (animationMixer) {
			animationMixer.AirbrakeDeploy(false, animationSpeed);
		}
		
		AirbrakeDeploy = false;
		SendMessageUpwards("SendAirbrakeRetract", SendMessageOptions.DontRequireReceiver);
	}
}
