/*
 * Maps touch receivers and device tilt to static flight controls each frame. Start finds the
 * rudder, throttle and throttle display objects by tag. Aileron and elevator use the same clamped
 * tilt formula with calibration offsets. Throttle is shown on a TextMesh in LateUpdate. A gamepad
 * suspends all of this.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputModuleController : MonoBehaviour {
	// static variable for later consumption

	public static float aileronControl=0; // debug
	public static float aileronCalibrate;
	public static float aileronTrimControl;
	
	public static float elevatorControl;
	public static float elevatorCalibrate;
	public static float elevatorTrimControl;
	
	public static float rudderControl;
	public static float rudderCalibrate;
	public static float rudderTrimControl;

	public static float throttleControl;
	
	public static bool fireGun;
	public static bool fireWeapon;
	public static bool changeWeapon;
	
	public static float cameraZoom;

	public static bool eject;
	public static bool jettision;
	public static bool menu;
	public static bool toggleGear;
	public static bool toggleFlaps;
	public static bool toggleView;
	public static bool toggleAuto;
	public static bool toggleHook;
	
	public static bool useAccleroZ;

	public TouchReceiver touchRudder;
	public TouchReceiver touchThrottle;

	public TextMesh textDisplayThrottle;

	// control sensitivity
	float controlSense=0.7f;
	
	// Use this for initialization
	void Start () {
		// the ui control objects receivers
		touchRudder = GameObject.FindGameObjectWithTag("uiControlRudder").GetComponent<TouchReceiver>();
		// FindGameObjectWithTag returns null when no object has the tag, so GetComponent then
		// throws and Start stops.
		touchThrottle = GameObject.FindGameObjectWithTag("uiControlThrottle").GetComponent<TouchReceiver>();

		textDisplayThrottle = GameObject.FindGameObjectWithTag("uiDisplayThrottle").GetComponent<TextMesh>();

		if(GlobalInput.easyFlightModel){
			controlSense = 0.4f;
		}else{
			controlSense = 0.4f;
		}

		// Autorotation stays locked until OnDestroy.
		Screen.autorotateToLandscapeRight=false;
		Screen.autorotateToLandscapeLeft=false;
	} // Start()
	
	void OnDestroy(){
		Screen.autorotateToLandscapeLeft=true;
		Screen.autorotateToLandscapeRight=true;
	} // OnDestroy()

	void Update(){
		if(GamePadMainController.gamePadAvailable)
			return;

		// Clamped to [0, 1]: an output.y of 1.3 gives 1, and -0.2 gives 0.
		throttleControl = Mathf.Min(Mathf.Max(touchThrottle.output.y,0),1);
		// Negated x, scaled, then eased at ten times the frame time.
		rudderControl = Mathf.Lerp(rudderControl, -touchRudder.output.x * GlobalInput.inputRudSense, Time.deltaTime*10);
		aileronControl = Mathf.Max(Mathf.Min((Input.acceleration.x-aileronCalibrate) 
		                                     * GlobalInput.accelInputSense 
		                                     * controlSense 
		                                     * GlobalInput.inputAilSense,1),-1);
		// The z axis is sign-flipped, matching the y-axis direction.
		if(useAccleroZ){
			elevatorControl = Mathf.Max(Mathf.Min((Input.acceleration.z-elevatorCalibrate)
				                            * GlobalInput.accelInputSense
				                            * controlSense 
				                            * GlobalInput.inputEleSense
				                            * -1,1),-1);
		}else{
			elevatorControl = Mathf.Max(Mathf.Min((Input.acceleration.y-elevatorCalibrate)
				                            * GlobalInput.accelInputSense
				                            * controlSense 
				                            * GlobalInput.inputEleSense,1),-1);
		}
	} // Update()
	
	void LateUpdate(){
		// Example: 0.456 shows as "THR  46%".
		textDisplayThrottle.text = "THR  "+Mathf.RoundToInt(throttleControl*100)+"%";
	} // LateUpdate()
} // class
