using UnityEngine;

/// <summary>
/// The pilot's stick, rudder, throttle, trim and flaps. The player's inputs come from the touch
/// controls (or gamepad axes) while enablePilotInput / enableThrottleInput are set; autopilots and
/// AI scripts write inputAil/inputEle/inputRud/inputThrottle directly. Each physics step the inputs
/// become control-surface angles on the airfoils; engines and rotors read inputThrottle.
/// Sign convention (as the autopilots use it): inputAil + rolls right, inputEle - pitches up,
/// inputRud + yaws right.
/// </summary>
public class SimAircraftControl : MonoBehaviour {

	public SimAirfoil ailLeft;
	public SimAirfoil ailRight;
	public SimAirfoil eleLeft;
	public SimAirfoil eleRight;
	public SimAirfoil rudder;
	public SimAirfoil[] flaps;

	public float inputAil;
	public float inputEle;
	public float inputRud;
	public float inputThrottle;

	public float inputAil_fluttering;
	public float inputEle_fluttering;
	public float inputRud_fluttering;

	// Control surface deflection in degrees of angle of attack at full input.
	public float rollGain = 5f;
	public float pitchGain = 10f;
	public float yawGain = 10f;

	// Authority left at the current airspeed (SimAircraftOverSpeeding lowers these).
	public float controlSpeedSens_Ail = 1f;
	public float controlSpeedSens_Ele = 1f;
	public float controlSpeedSens_Rud = 1f;

	public float eleTrim;

	public float[] flapSettings = new float[] {0f, 0.2f, 0.4f};
	public int flapIndex;

	public bool enablePilotInput = true;
	public bool enableThrottleInput = true;

	public bool isAI;
	public bool isObserver;

	private AdvancedTouchControlController advTouch;
	private StatTextManager statsText;
	private bool maxPowerSent;

	void SetAIAircraft () {
		isAI = true;
	}

	void SetObserverMode () {
		isObserver = true;
	}

	void Start () {
		if (!isAI && !isObserver) {
			advTouch = FindObjectOfType<AdvancedTouchControlController> ();
			statsText = FindObjectOfType<StatTextManager> ();
			// The flap buttons are bound to this aircraft, as SimLandingGear binds the gear button.
			if (advTouch && flaps != null && flaps.Length > 0) {
				advTouch.goFlaps = gameObject;
				advTouch.EnableTapFlaps (true);
			}
		}
		ApplyFlaps ();
	}

	void Update () {
		if (isAI || isObserver) {
			return;
		}

		if (enablePilotInput) {
			if (GamePadMainController.gamePadAvailable) {
				inputAil = Input.GetAxis ("Aileron");
				inputEle = Input.GetAxis ("Elevator");
				inputRud = Input.GetAxis ("Rudder");
			} else {
				inputAil = AdvancedTouchControlController.aileronControl;
				inputEle = AdvancedTouchControlController.elevatorControl;
				inputRud = AdvancedTouchControlController.rudderControl;
			}
		}

		if (enableThrottleInput) {
			if (GamePadMainController.gamePadAvailable) {
				// A gamepad axis moves the throttle lever rather than holding it.
				AdvancedTouchControlController.throttleControl = Mathf.Clamp01 (AdvancedTouchControlController.throttleControl + Input.GetAxis ("Throttle") * Time.deltaTime * 0.5f);
			}
			inputThrottle = AdvancedTouchControlController.throttleControl;

			// Full power is reported once per push, so a catapult waiting for MAX POWER launches.
			if (inputThrottle >= 0.99f) {
				if (!maxPowerSent) {
					maxPowerSent = true;
					SendMessageUpwards ("MaxPowerON", SendMessageOptions.DontRequireReceiver);
				}
			} else {
				maxPowerSent = false;
			}
		}
	}

	void FixedUpdate () {
		float ailTrim = 0f;
		float eleTrimInput = 0f;
		float rudTrim = 0f;
		if (!isAI && !isObserver) {
			ailTrim = AdvancedTouchControlController.aileronTrimControl;
			eleTrimInput = AdvancedTouchControlController.elevatorTrimControl;
			rudTrim = AdvancedTouchControlController.rudderTrimControl;
		}

		float ail = (inputAil + inputAil_fluttering) * rollGain * controlSpeedSens_Ail;
		float ele = (inputEle + inputEle_fluttering) * pitchGain * controlSpeedSens_Ele;
		float rud = (inputRud + inputRud_fluttering) * yawGain * controlSpeedSens_Rud;

		// Rolling right takes lift off the right wing and adds it to the left one; a positive
		// alpha_control lowers the airfoil's angle of attack.
		if (ailLeft) {
			ailLeft.alpha_control = -ail;
			ailLeft.alpha_trim = -ailTrim * rollGain;
		}
		if (ailRight) {
			ailRight.alpha_control = ail;
			ailRight.alpha_trim = ailTrim * rollGain;
		}
		// Nose up (negative inputEle) pushes the tail down.
		if (eleLeft) {
			eleLeft.alpha_control = -ele;
			eleLeft.alpha_trim = eleTrim - eleTrimInput * pitchGain;
		}
		if (eleRight) {
			eleRight.alpha_control = -ele;
			eleRight.alpha_trim = eleTrim - eleTrimInput * pitchGain;
		}
		if (rudder) {
			rudder.alpha_control = rud;
			rudder.alpha_trim = rudTrim * yawGain;
		}
	}

	/// <summary>
	/// The winch has let the glider go (SimWinchLaunch.ReleaseHook).
	/// </summary>
	void hookReleased (bool released) {
		if (statsText) {
			statsText.AddText ("Hook released");
		}
	}

	void FlapsUp () {
		if (flapIndex > 0) {
			SetFlapIndex (flapIndex - 1);
		}
	}

	void FlapsDn () {
		if (flapIndex < flapSettings.Length - 1) {
			SetFlapIndex (flapIndex + 1);
		}
	}

	void RetractFlaps () {
		SetFlapIndex (0);
	}

	void SetFlapIndex (int index) {
		flapIndex = index;
		ApplyFlaps ();
		if (statsText) {
			statsText.AddText ("Flaps " + flapIndex);
		}
		SendMessageUpwards ("AppleFlapsSetting_NET", flapSettings [flapIndex], SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The flap setting of another player's aircraft, relayed over the network.
	/// </summary>
	void REMOTE_ApplyFlapsSetting (float flapConstant) {
		for (int i = 0; i < flapSettings.Length; i++) {
			if (Mathf.Abs (flapSettings [i] - flapConstant) < 0.0001f) {
				flapIndex = i;
			}
		}
		SetFlapConstant (flapConstant);
	}

	void ApplyFlaps () {
		if (flapSettings.Length == 0) {
			return;
		}
		flapIndex = Mathf.Clamp (flapIndex, 0, flapSettings.Length - 1);
		SetFlapConstant (flapSettings [flapIndex]);
		if (advTouch && advTouch.textFLAPS) {
			advTouch.textFLAPS.text = "FLAPS " + flapIndex;
		}
	}

	void SetFlapConstant (float flapConstant) {
		if (flaps == null) {
			return;
		}
		foreach (SimAirfoil flap in flaps) {
			if (flap) {
				flap.flap_constant = flapConstant;
			}
		}
	}
}
