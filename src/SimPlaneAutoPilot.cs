/*
 * Sets SimAircraftControl's throttle, elevator, aileron and, for AI, rudder inputs while
 * activate_auto_pilot is true, using clamped proportional terms that compare airspeed, altitude,
 * heading and bank with stored targets. StartAutoPilot captures those targets from the current
 * flight state and takes input from the pilot; StopAutoPilot returns it. Both arrive as Unity
 * messages: the tapAuto tap broadcasts them from the parent, and offline play starts the autopilot
 * half a second after Start. In terrain-following mode the altitude target is read from
 * TFR_Display each step.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimPlaneAutoPilot : MonoBehaviour {

	public bool isAI;
	public bool activate_auto_pilot;
	public bool headingLCK;
	public Vector3 setHeadingVector = Vector3.zero;

	public SimAircraft simAircraft;
	public SimAircraftControl simAircraftControl;
	public TFR_Display TFR_Radar;
	public bool TFRModeOn;

	public float aircraftAGL;
	public float aircraftASL;
	public float aircraftAirSpeed;
	public float aircraftHeading;
	public float setASL;
	public float setAirSpeed;
	public float setBankAngle;
	public float setPitchAngle;

	float altError;
	float orgPitchGain;

	public float outPitch;
	public float outRoll;
	public float outThrottle;
	public float outYaw;
	public float outBankAngle;
	public float outPitchAngle;
	public float outBearing;

	public float gainThrottle = 1f;
	public float gainPitch = 0.1f;
	public float gainPitchDamper = 1f;
	public float gainPitchAI = 0.1f;
	public float verticalSpeedLimit = 300f;
	public float gainRoll = 0.01f;
	public float gainYaw = 0.01f;
	public float gainHeading = 7.5f;
	public float maxPitchAngle = 30;
	public float maxBankAngle = 70f;
	public float limitStickControl = 0.2f;
	public float limitThrottleMin = 0f;
	public float limitThrottleMax = 1f;
	public float APmaxAirSpeed = 200;

	public Vector3 posTarget;

	public bool enable_AutoThrottle = true;
	public bool enableElevatorControl = true;
	public bool enableAileronControl = true;
	public bool enableRuddControl = true;

	TouchReceiver btnAuto;
	Transform t;
	float lockTurnFact;
	float lockThrottle;

	public bool prev_active_autopilot;
	StatTextManager statsText;

	void Start() {
		// AI planes leave statsText null, so later AddText and Clear calls are skipped.
		if (!isAI) {
			statsText = (StatTextManager)FindObjectOfType (typeof(StatTextManager));
		}
		headingLCK = false;
		t = transform;
		// Kept so the high-speed scaling and StopAutoPilot can restore the unscaled gain.
		orgPitchGain = simAircraftControl.pitchGain;
		if (t.parent.tag == "Player") {
			((AdvancedTouchControlController)FindObjectOfType (typeof(AdvancedTouchControlController))).goAutoPilot = gameObject;
			((AdvancedTouchControlController)FindObjectOfType (typeof(AdvancedTouchControlController))).EnableTapAuto (true);
			if (statsText) {
				statsText.Clear ();
			}
		}
		if (Global.onlineMode == Global.OnlineMode.Offline) {
			Invoke ("StartAutoPilot", 0.5f);
		}
	}

	void RequestSyncConnnect(GameObject source) {
		source.BroadcastMessage ("SetAutoPilotSync", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void SetAIAircraft() {
		isAI = true;
	}

	void FixedUpdate () {
		aircraftAGL = simAircraft.altitudeAGL;
		aircraftASL = simAircraft.altitude;
		aircraftAirSpeed = simAircraft.fwdAirspeed;
		aircraftHeading = t.eulerAngles.y;
		if(activate_auto_pilot) {
			#region Throttle
			if(enable_AutoThrottle) {
				simAircraftControl.enableThrottleInput = false;
				float thrustFact = 0f;
				if (!isAI) {
					// A throttleControl of 0, 0.5 or 1 adds -50, 0 or +50 to the speed error,
					// letting the player bias the held speed.
					thrustFact = (AdvancedTouchControlController.throttleControl*2-1)*50;
				}

				// Example: target 150, speed 140, no bias, gain 1 gives 10, clamped to
				// limitThrottleMax 1.
				outThrottle = Mathf.Min (Mathf.Max ((setAirSpeed-aircraftAirSpeed+thrustFact)*gainThrottle, limitThrottleMin), limitThrottleMax);
				simAircraftControl.inputThrottle = outThrottle;
			}
			#endregion
			#region Bank Center
			if(headingLCK) {
				// Bearings are wrapped into the range -180 to 180.
				outBearing = setHeadingVector.y-aircraftHeading;
				if(outBearing > 180) {
					outBearing -= 360;
				} else if(outBearing < -180) {
					outBearing += 360;
				}
				// Bank target is the negated bearing times gainHeading, clamped and eased in
				// slowly; a bearing of 20 asks for 150 and clamps to -70.
				outBankAngle = Mathf.Lerp(outBankAngle, -Mathf.Min(Mathf.Max(outBearing*gainHeading, -maxBankAngle), maxBankAngle), Time.deltaTime*.25f);
			} else {
				float lockFact = 0;
				if (!isAI) {
					// During a lock turn the fixed lockTurnFact overwrites the player's rudder
					// value.
					if(lockTurnFact != 0) {
						AdvancedTouchControlController.rudderControl = lockTurnFact; 	
					}
					// Rudder beyond ±0.175 becomes a bank command (0.2 gives -60 before clamping);
					// smaller values, including the lock turn's 0.15, pass straight to rudder
					// input.
					if(Mathf.Abs(AdvancedTouchControlController.rudderControl) > 0.175f)
					{
						lockFact = AdvancedTouchControlController.rudderControl*-300;	
					} else {
						lockFact = 0;
						simAircraftControl.inputRud = AdvancedTouchControlController.rudderControl;
					}
				}
				outBankAngle = Mathf.Min(Mathf.Max(lockFact + setBankAngle, -maxBankAngle), maxBankAngle);
			}
			#endregion
			#region Pitch Altitude Hold
			// Uses altError from the previous step, since it is updated below; only the AI branch
			// reads outPitchAngle.
			outPitchAngle = Mathf.Lerp (outPitchAngle, Mathf.Min(Mathf.Max(altError*0.5f - simAircraft.verticalSpeed * 4, -maxPitchAngle), maxPitchAngle), Time.deltaTime * 0.75f);

			if(enableElevatorControl) {
				if(TFRModeOn) {
					// First eases altError into -verticalSpeedLimit..2×verticalSpeedLimit, then
					// toward the new terrain-following error clamped to ±verticalSpeedLimit.
					altError = Mathf.Lerp(altError, Mathf.Clamp(altError, -verticalSpeedLimit, verticalSpeedLimit*2), Time.deltaTime*.5f);
					setASL = TFR_Radar.target_ASL;
					altError = Mathf.Lerp (altError, Mathf.Max(Mathf.Min(setASL - aircraftASL, verticalSpeedLimit), -verticalSpeedLimit), Time.deltaTime*2f);
					// Damped by vertical speed, clamped and tripled, so with the default limit the
					// command spans ±0.6; elevator gets its negation.
					outPitch = Mathf.Min (Mathf.Max ((altError - simAircraft.verticalSpeed*gainPitchDamper) * gainPitch, -limitStickControl), limitStickControl)*3f;
					simAircraftControl.inputEle = -outPitch;
				} else {
					if(isAI) {
						altError = setASL-aircraftASL;
						outPitch = Mathf.Min (Mathf.Max ((outPitchAngle-simAircraft.pitchAngle) * gainPitchAI, -limitStickControl), limitStickControl);
						simAircraftControl.inputEle = -outPitch;
					} else {  // player is piloting
						// Altitude is held only while vertical speed stays under 10; faster climbs
						// or descents move the target to the current altitude.
						if(Mathf.Abs(simAircraft.verticalSpeed) < 10f) {
							altError = setASL-aircraftASL;
						}else {
							setASL = aircraftASL;
							altError = 0;
						}
						outPitch = Mathf.Clamp ((altError - simAircraft.verticalSpeed * 2) * gainPitch, -limitStickControl, limitStickControl)*2;
						simAircraftControl.inputEle = -outPitch;
					}
				}
			}

			if(enableAileronControl) {
				// Example: bank 10, target 0, gainRoll 0.01 gives 0.1, within the 0.2 limit.
				outRoll = Mathf.Min (Mathf.Max ((simAircraft.bankAngle-outBankAngle) * gainRoll, -limitStickControl), limitStickControl);
				simAircraftControl.inputAil = outRoll;
			}
			if(enableRuddControl && isAI) {
				// AI rudder follows the bank target; player rudder is set only in the unlocked
				// branch above.
				outYaw = gainYaw * -outBankAngle * 2;
				simAircraftControl.inputRud = outYaw;
			}
			#endregion

			#region stop plane diving at high speed
			// stop plan nose dive at high seep

			if (aircraftAirSpeed >= 600) {
				// Pitch authority drops to 40% at 600 or more and 50% above 480, and is restored
				// from orgPitchGain otherwise.
				simAircraftControl.pitchGain = orgPitchGain * 0.4f;
			} else if (aircraftAirSpeed>480 && aircraftAirSpeed<600) {
				simAircraftControl.pitchGain = orgPitchGain * 0.5f;
			} else {
				simAircraftControl.pitchGain = orgPitchGain;
			}
			#endregion
		}
	}

	void StartAutoPilotLockTurn () {
		enable_AutoThrottle = true;
		StartAutoPilot ();
		// Set after StartAutoPilot and not cleared anywhere in this class, so StopAutoPilot
		// returns early from then on; the airspeed target replaces the captured one.
		lockTurnFact = 0.15f;
		setAirSpeed = 75f;
	}

	void StartAutoPilot () {
		// A bank steeper than 30 either way is kept as the target; shallower banks are levelled.
		if (Mathf.Abs (simAircraft.bankAngle) > 30f) {
			setBankAngle = simAircraft.bankAngle;
		} else {
			setBankAngle = 0;
		}
		prev_active_autopilot = activate_auto_pilot;
		setHeadingVector = Vector3.zero;
		// Terrain following engages only with a radar and at or below its engage height above
		// ground; otherwise the current altitude becomes the hold target.
		if (TFR_Radar != null && simAircraft.altitudeAGL <= TFR_Radar.max_TFR_engage_ALT) {
			TFR_Radar.isActive = true;
			TFRModeOn = true;
		} else {
			if(TFR_Radar) {
				TFR_Radar.isActive = false;
			}
			TFRModeOn = false;
			setASL = simAircraft.altitude;
		}
		setAirSpeed = Mathf.Min(simAircraft.fwdAirspeed, APmaxAirSpeed);
		activate_auto_pilot = true;
		simAircraftControl.enablePilotInput = false;
		if (enable_AutoThrottle) {
			simAircraftControl.enableThrottleInput = false;
		} else {
			simAircraftControl.enableThrottleInput = true;
		}
	}

	void StopAutoPilot () {
		// A lock turn keeps the autopilot on by ignoring stop requests.
		if (lockTurnFact > 0) {
			return;
		}
		prev_active_autopilot = false;
		if (TFR_Radar) {
			TFR_Radar.isActive = false;
		}
		TFRModeOn = false;
		simAircraftControl.pitchGain = orgPitchGain;
		activate_auto_pilot = false;
		simAircraftControl.enablePilotInput = true;
		simAircraftControl.enableThrottleInput = true;
	}

	void ResumeAutoPilot () {
		// Broadcasts StopAutoPilot only when the autopilot was off before its last start.
		if (prev_active_autopilot)
			return;
		BroadcastMessage ("StopAutoPilot");
	}

	void TouchTap(string source) {
		if (source == "tapAuto") {
			if(activate_auto_pilot) {
				// Broadcast from the parent so every component in the aircraft hierarchy, this one
				// included, gets the message.
				t.parent.BroadcastMessage ("StopAutoPilot");
				if(statsText) {
					statsText.AddText("AutoPilot OFF");
				}
			} else {
				t.parent.BroadcastMessage ("StartAutoPilot");
				if(statsText) {
					statsText.AddText("AutoPilot ON");
				}
			}
		}
	}

	void PilotEjected() {
		// FixedUpdate stops, but the input flags it set in SimAircraftControl stay as they were.
		gameObject.GetComponent<SimPlaneAutoPilot>().enabled = false;
	}
}
