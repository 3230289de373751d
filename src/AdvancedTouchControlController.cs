/*
 * Turns touch sliders and device tilt into static control values that other code reads, and sets
 * which buttons and info panels show for aircraft, gunner or vehicle mode. Update writes the
 * statics each frame unless repair or a gamepad takes over. The Tap methods forward button presses
 * as broadcast messages to GameObjects that are assigned elsewhere, and do nothing while those are
 * unassigned. Calibration stores the current tilt as the elevator zero, which Update then
 * subtracts from every reading. Start locks landscape autorotation and OnDestroy unlocks it again.
 */
using UnityEngine;
using UnityEngine.UI;

// to be attached to Gui_Canvas_B_AdvTouchControl
public class AdvancedTouchControlController : MonoBehaviour {
	// static variable for later consumption
	public static Vector2 vehicle_joyStick;
	/// <summary>
	/// Tilt-driven aileron, clamped to [-1, 1]; aileronCalibrate is subtracted before scaling.
	/// </summary>
	public static float aileronControl=0;
	public static float aileronCalibrate;
	public static float aileronTrimControl;
	
	public static float elevatorControl;
	/// <summary>
	/// Tilt baseline taken by _AccelerometerCalibrate; it holds a z reading or a y reading,
	/// depending on useAccleroZ.
	/// </summary>
	public static float elevatorCalibrate;
	public static float elevatorTrimControl;
	
	/// <summary>
	/// Eased toward the rudder slider rather than set directly, so it lags behind the slider.
	/// </summary>
	public static float rudderControl;
	public static float rudderCalibrate;
	public static float rudderTrimControl;

	/// <summary>
	/// Raw slider value; LateUpdate shows it as a percentage.
	/// </summary>
	public static float throttleControl;

	/// <summary>
	/// Picks which acceleration axis drives the elevator; only _AccelerometerCalibrate sets it.
	/// </summary>
	public static bool useAccleroZ;

	// control sensitivity
	float controlSense=0.7f;
	
	// assign Horizontal Rudder & Vertical Throttle Sliders
	// input
	public Slider sldThrottle;
	public Slider sldRudder;
	
	public CameraManager cameraManager;
	public JoystickController vehicle_joystickController;
	public Text textHealthPercent;
	public Text textFuelPercent;
	public Text textTHRPercent;
	public Text textSPEED;
	public Text textSPEEDUnit;
	public Text textALT;
	public Text textALTUnit;
	public Text textWEAPON;
	public GameObject infoPanelFuel;
	public GameObject infoPanelSPEED;
	public GameObject infoPanelALT;
	public GameObject infoPanelTHR;
	public GameObject infoPanelHealth;
	public GameObject panel_Airplane,panel_Vehicle;
	public RawImage rawASIDisplay;
	
	[HideInInspector]
	public GameObject teleScopeController;
	public Button btnViewScope;
	[HideInInspector]
	public GameObject goHook;
	public Button buttonHook;
	[HideInInspector]
	public GameObject goLandingGear;
	public Button buttonGear;
	[HideInInspector]
	public GameObject goAutoPilot;
	public Button buttonAuto;
	[HideInInspector]
	public GameObject goFlaps;
	public Text textFLAPS;
	[HideInInspector]
	public GameObject goWeapon;
	public Button buttonJettison;
	public Button buttonWeapon;
	public Button buttonView;
	public Button buttonCalibrate;
	
	public Slider sldEjectL;
	public Slider sldEjectR;
	[HideInInspector]
	public GameObject goEject;
	
	/// <summary>
	/// Receives the "Control Calibrated!" notice on each public calibration.
	/// </summary>
	public StatTextManager statsTextManager;
	
	// Use this for initialization
	void Start () {
		if(GlobalInput.easyFlightModel){
			controlSense = 0.4f;
		}else{
			controlSense = 0.4f;
		}
		
		// Both landscape rotations are blocked while this controller exists, so tilt axes keep a
		// fixed meaning.
		Screen.autorotateToLandscapeRight=false;
		Screen.autorotateToLandscapeLeft=false;
		
		// Fills the throttle text at once instead of waiting for the first frame.
		LateUpdate();
	} // Start()
	
	void OnDestroy(){
		Screen.autorotateToLandscapeLeft=true;
		Screen.autorotateToLandscapeRight=true;
	} // OnDestroy()

	void Update(){
		// While repairing, every static keeps its last value.
		if(RepairDelayScript.repairing)
			return;
		// A gamepad takes over the inputs, so touch and tilt are ignored.
		if(GamePadMainController.gamePadAvailable)
			return;
		
		// On this platform the statics are left for other code to write.
		if(GlobalDist.platDist==GlobalDist.PlatformDistribution.OCULUS_GO){
			// do nothing
		}else{
			throttleControl = sldThrottle.value;
			// Rudder eases toward the slider scaled by rudder sensitivity, 10 times the frame time per
			// frame.
			rudderControl = Mathf.Lerp(rudderControl, sldRudder.value * GlobalInput.inputRudSense, Time.deltaTime*10);

			// Offset tilt times three gains, clamped to [-1, 1]. Example: x 0.3, calibrate 0,
			// accelInputSense 2, controlSense 0.4, inputAilSense 1 gives 0.24; a product of 1.6
			// clamps to 1.
			aileronControl = Mathf.Max(Mathf.Min((Input.acceleration.x-aileronCalibrate) 
												 * GlobalInput.accelInputSense 
				                                 * controlSense 
				                                 * GlobalInput.inputAilSense,1),-1);
			// On the z axis the sign is flipped with -1, so tilting the same way gives the same
			// elevator direction as on the y axis.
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

			// vehicle input
			vehicle_joyStick = vehicle_joystickController.output;
		}
		
	} // Update()
	
	/// <summary>
	/// Example: throttle 0.456 shows as "46%".
	/// </summary>
	void LateUpdate(){
		textTHRPercent.text = Mathf.RoundToInt(throttleControl*100)+"%";
	} // LateUpdate()
	
	// initial control/view settings for airplane
	public void InitAircraftControlMode(){
		// Aircraft mode hides the tap buttons, shows eject and both sliders, and recalibrates
		// tilt.
		TextStallController.show = false;
		
		btnViewScope.gameObject.SetActive(false);
		
		panel_Vehicle.gameObject.SetActive(false);
		panel_Airplane.gameObject.SetActive(true);
		
		buttonView.gameObject.SetActive(true);
		
		EnableTapJettison(false);	
		EnableTapFlaps(false);
		EnableTapLandingGear(false);
		EnableTapHook(false);
		EnableEject(true);
		
		sldRudder.gameObject.SetActive(true);
		sldThrottle.gameObject.SetActive(true);
		
		AccelerometerCalibrate();
		
		// Realistic hides every info panel, Hard shows all of them, and any other difficulty shows
		// all but fuel.
		if(GlobalGamePlayInterface.gameDiffMode==GlobalGamePlayInterface.GameDiffMode.Realistic){
			infoPanelALT.SetActive(false);
			infoPanelSPEED.SetActive(false);
			infoPanelFuel.SetActive(false);
			infoPanelTHR.SetActive(false);
			infoPanelHealth.SetActive(false);
		}else
		if(GlobalGamePlayInterface.gameDiffMode==GlobalGamePlayInterface.GameDiffMode.Hard){
			infoPanelALT.SetActive(true);
			infoPanelSPEED.SetActive(true);
			infoPanelFuel.SetActive(true);
			infoPanelTHR.SetActive(true);
			infoPanelHealth.SetActive(true);
		}else{
			infoPanelALT.SetActive(true);
			infoPanelSPEED.SetActive(true);
			infoPanelFuel.SetActive(false);
			infoPanelTHR.SetActive(true);
			infoPanelHealth.SetActive(true);
		}
	} // InitAircraftControlMode()
	
	// initial control/view settings for stationary gunner
	public void InitGunnerControlMode(){
		// Gunner mode hides the sliders and eject; outside Realistic only the health panel shows.
		TextStallController.show = false;
		
		buttonView.gameObject.SetActive(false);
		btnViewScope.gameObject.SetActive(false);
		
		panel_Vehicle.gameObject.SetActive(false);
		panel_Airplane.gameObject.SetActive(true);
		
		EnableTapJettison(false);	
		EnableTapFlaps(false);
		EnableTapLandingGear(false);
		EnableTapHook(false);
		EnableTapAuto(false);
		
		EnableEject(false);
		
		sldRudder.gameObject.SetActive(false);
		sldThrottle.gameObject.SetActive(false);
		
		AccelerometerCalibrate();
		
		if(GlobalGamePlayInterface.gameDiffMode==GlobalGamePlayInterface.GameDiffMode.Realistic){
			infoPanelALT.SetActive(false);
			infoPanelSPEED.SetActive(false);
			infoPanelFuel.SetActive(false);
			infoPanelTHR.SetActive(false);
			infoPanelHealth.SetActive(false);
		}else{
			infoPanelALT.SetActive(false);
			infoPanelSPEED.SetActive(false);
			infoPanelFuel.SetActive(false);
			infoPanelTHR.SetActive(false);
			infoPanelHealth.SetActive(true);
		}
	} // InitGunnerControlMode()
	
	// initial control/view settings for vehicle
	public void InitVehicleMode(){
		// Vehicle mode calibrates first; the THR panel is not touched, so it keeps the state the
		// previous mode gave it.
		TextStallController.show = false;
		
		AccelerometerCalibrate();
		
		buttonView.gameObject.SetActive(false);
		btnViewScope.gameObject.SetActive(false);
		
		panel_Vehicle.gameObject.SetActive(true);
		panel_Airplane.gameObject.SetActive(false);
		
		infoPanelALT.SetActive(false);
		infoPanelSPEED.SetActive(true);
		infoPanelFuel.SetActive(false);
		
		if(GlobalGamePlayInterface.gameDiffMode==GlobalGamePlayInterface.GameDiffMode.Realistic){
			infoPanelHealth.SetActive(false);
		}else{
			infoPanelHealth.SetActive(true);
		}
	} // InitVehicleMode()
	
	// viewScope
	public void TapViewScope(){
		// Tank and naval types also recalibrate silently here; the type check ignores case and
		// matches substrings.
		if(teleScopeController)
			teleScopeController.BroadcastMessage("tapViewScope",SendMessageOptions.DontRequireReceiver);
		
		if(Global.PlayerAircraftType.ToLower().Contains("tank") 
		   || Global.PlayerAircraftType.ToLower().Contains("naval"))
			_AccelerometerCalibrate();
	} // TapViewScope()
	
	// Hook
	public void TapHook(){
		if (goHook){
			// TouchTap carries a string naming the action; DontRequireReceiver means no error when
			// nothing handles it.
			goHook.BroadcastMessage("TouchTap","tapHook",SendMessageOptions.DontRequireReceiver);
		}
	} // TapHook()
	public void EnableTapHook(bool _active){
		buttonHook.gameObject.SetActive(_active);
	}
	
	// LandingGear
	public void TapLandingGear(){
		if (goLandingGear){
			goLandingGear.BroadcastMessage("TouchTap","tapGear",SendMessageOptions.DontRequireReceiver);
		}
	} // TapLandingGear()
	public void EnableTapLandingGear(bool _active){
		buttonGear.gameObject.SetActive(_active);
	}
	
	// AutoPilot
	public void TapAutoPilot(){
		if (goAutoPilot){
			goAutoPilot.BroadcastMessage("TouchTap","tapAuto",SendMessageOptions.DontRequireReceiver);
		}
	} // TapAutoPilot()
	public void EnableTapAuto(bool _active){
		buttonAuto.gameObject.SetActive(_active);
	}
	
	// Flaps
	public void TapFlapUp(){
		// Flaps messages carry no argument and are sent separately for up and down.
		if (goFlaps){
			goFlaps.BroadcastMessage("FlapsUp",SendMessageOptions.DontRequireReceiver);
		}
	} // TapFlapUp()
	public void TapFlapDn(){
		if (goFlaps){
			goFlaps.BroadcastMessage("FlapsDn",SendMessageOptions.DontRequireReceiver);
		}
	} // TapFlapDn()
	public void EnableTapFlaps(bool _active){
		// Only the flaps text is toggled, since flaps have no single button here.
		textFLAPS.gameObject.SetActive(_active);
	}
	
	// Jettison
	public void TapJettison(){
		if (goWeapon){
			goWeapon.BroadcastMessage("TouchTap","tapJettison",SendMessageOptions.DontRequireReceiver);
		}
	} // TapJettison()
	public void EnableTapJettison(bool _active){
		buttonJettison.gameObject.SetActive(_active);
	}
	
	// Weapon
	public void TapWeapon(){
		if (goWeapon){
			goWeapon.BroadcastMessage("TouchTap","tapWeapon",SendMessageOptions.DontRequireReceiver);
		}
	} // TapWeapon()
	public void EnableTapWeapon(bool _active){
		buttonWeapon.gameObject.SetActive(_active);
	}
	
	// Fire
	public void TapFire(){
		if (goWeapon){
			// TouchHold starts firing, and the matching TouchRelease from TapFireRelease must
			// follow to stop it.
			goWeapon.BroadcastMessage("TouchHold","tapFire",SendMessageOptions.DontRequireReceiver);
		}
	} // TapFire()
	
	public void TapFireRelease(){
		if (goWeapon){
			goWeapon.BroadcastMessage("TouchRelease","tapFire",SendMessageOptions.DontRequireReceiver);
		}
	} // TapFireRelease()
	
	public void TapFireCannon(){
		if (goWeapon){
			goWeapon.BroadcastMessage("TouchHold","tapFireCannon",SendMessageOptions.DontRequireReceiver);
		}
	} // TapFireCannon()
	
	public void TapFireCannonRelease(){
		if (goWeapon){
			goWeapon.BroadcastMessage("TouchRelease","tapFireCannon",SendMessageOptions.DontRequireReceiver);
		}
	} // TapFireCannonRelease
	
	// ViewControl
	public void TapView(){
		// Unlike the other taps, this one has no null check, so cameraManager must be assigned.
		cameraManager.BroadcastMessage("TouchTap","tapView",SendMessageOptions.DontRequireReceiver);
	} // TapView()

	
	// Calibrate
	public void TapCalibrate(){
		AccelerometerCalibrate();
	} // TapCalibrate()
	
	
	// Eject
	public void EnableEject(bool _active){
		sldEjectL.gameObject.SetActive(_active);
		sldEjectR.gameObject.SetActive(_active);
	} // EnableEject()
	public void OnValueChange_Eject(){
		// Runs on every value change, so EjectNow is broadcast again for each change while both
		// sliders stay below 1.
		if(sldEjectL.value<1 && sldEjectR.value<1 && goEject)
			goEject.BroadcastMessage("EjectNow",SendMessageOptions.DontRequireReceiver);
	} // OnValueChange_Eject()
	
	
	// accelerometer calibration
	public void AccelerometerCalibrate(){
		// The notice comes before the measurement; TapViewScope calls the static version to skip
		// it.
		statsTextManager.AddText("Control Calibrated!");
		_AccelerometerCalibrate();
	} // AccelerometerCalibrate()
	// invoked by local only
	// not invoked by buttonCalibrate
	public static void _AccelerometerCalibrate(){
		// Device held with y at or below -0.8 (example: -0.95) switches the elevator to z and
		// stores the current z; at -0.5 it stays on y and stores y.
		if(Input.acceleration.y<=-0.8f){
			useAccleroZ=true;
			elevatorCalibrate = Input.acceleration.z;
		}else{
			useAccleroZ=false;
			elevatorCalibrate = Input.acceleration.y;
		}
	} // _AccelerometerCalibrate()
	
} // class
