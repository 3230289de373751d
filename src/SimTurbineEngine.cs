/*
 * Simulates jet or piston engine RPM each frame and derives sound, enginePercent and afterburner
 * state from it. With useThrottle, a target RPM from the aircraft throttle, scaled for piston
 * engines by manifold pressure from SimAtmosphere, is approached by Lerp at separate rise and fall
 * rates. Without it, RPM eases to max when on and to zero when off. Failure, shutdown, repair and
 * refuel arrive as message methods, and afterburner changes are sent upward as AfterburnON or
 * AfterburnOFF.
 */
using UnityEngine;

public class SimTurbineEngine : MonoBehaviour
{
	public SimAircraftControl aircraftControl;
	public SimAtmosphere simAtmosphere_piston_only;

	public float engineRPM;
	public float enginePercent;

	public float engineMaxRPM = 6000f;
	public float engineMinRPM = 1000f;

	public float targetRPM;

	public float engineUPResponse = 0.25f;
	public float engineDNResponse = 0.15f;

	public bool engineFAILED;
	public bool engineON;
	public bool engineDestroyed;
	public bool afterBurner;

	//오디오
	public AudioSource engineSound;
	public AudioSource afterburnerSound;

	public float engineSoundPitchMin = 0.75f;
	public float engineSoundPitchMax = 3f;
	public float engineSoundPitchFactor = 0.0002f;

	public float engineSoundVolumeMin = 0.2f;

	public float engineSoundVolumeFactor = 0.0001f;

	public Material engineExhaust;

	public Renderer afterBurnerRenderer;
	public Renderer afterBurnerRenderer2;
	public Material afterBurnerMaterial;

	public bool useThrottle;

	public bool isAI;
	public bool isPistonEngine;

	public float pistonEngine_min_manifold_pressure_inHg = 15.5f;
	public float pistonEngine_max_manifold_pressure_inHg = 29.9f;

	public float pistonEngine_manifold_pressure = 29.9f;

	public float manifold_pressure_factor = 1f;//100%mp factor

	public float PistonEngineBoostFactor = 2f;

	/// <summary>
	/// Set by EngineFailedDisrupt so that the next Update zeroes RPM once instead of letting it
	/// wind down.
	/// </summary>
	private bool disrupt;

	void SetAIAircraft ()
	{
		isAI = true;
	}

	void Start ()
	{
		afterBurner = false;

		// Piston engines respond twice as fast in both directions.
		if (isPistonEngine) {//rudementary adjustment
			engineUPResponse *= 2f;
			engineDNResponse *= 2f;
		}
	}

	void Update ()
	{
		if (isAI && !PhotonNetwork.isMasterClient) {
			return;//photon networking does not run AI in slave
		}

		//Calculating Engine Sound
		float pitch = engineSoundPitchMin + engineRPM * engineSoundPitchFactor;
		

		// Pitch grows with RPM: 6000 RPM gives 0.75 + 1.2 = 1.95, capped at engineSoundPitchMax.
		if (engineSound) {
			engineSound.pitch = Mathf.Min (pitch, engineSoundPitchMax);
		}

		if (engineON && !engineDestroyed) {
			if (engineSound) {
				// At 6000 RPM the volume is 0.2 + 0.6 = 0.8.
				engineSound.volume = engineSoundVolumeMin + engineRPM * engineSoundVolumeFactor;
			}
		} else {
			if (engineSound) {
				engineSound.volume = Mathf.Lerp (engineSound.volume, 0f, Time.deltaTime * 0.5f);
			}
			// When off or destroyed, manifold pressure drifts toward outside pressure.
			if (simAtmosphere_piston_only) {
				pistonEngine_manifold_pressure = Mathf.Lerp (pistonEngine_manifold_pressure, simAtmosphere_piston_only.pressure_inHg, Time.deltaTime * 0.5f);
			}
		}

		if (useThrottle) {
			if (engineON == false || engineDestroyed) {//Engin is turned off or destroyed
				targetRPM = 0;
				if (engineDestroyed) {
					if (disrupt) {
						disrupt = false;
						engineRPM = 0f;
					}
					if (engineSound) {
						engineSound.volume = 0f;
					}
				}
			} else {//Engine is running
				//Piston engine at rising altitude where the max HP is not availalbe
				//Calculate manifold pressure factor first
				if (simAtmosphere_piston_only) {
					float manifold_pressure_range = pistonEngine_max_manifold_pressure_inHg - pistonEngine_min_manifold_pressure_inHg;
					// Boosted ambient pressure is capped at 29.9 inHg, and each inHg below that
					// removes one from the 14.4 range. At 10 inHg with boost 2: min(20, 29.9) -
					// 29.9 + 14.4 = 4.5, so the factor is about 0.31; at sea level it is 1.
					manifold_pressure_factor = Mathf.Max ((Mathf.Min (simAtmosphere_piston_only.pressure_inHg * PistonEngineBoostFactor, 29.9f) - 29.9f + pistonEngine_max_manifold_pressure_inHg - pistonEngine_min_manifold_pressure_inHg) / manifold_pressure_range, 0);//supercharger
					

					//In most likely scenario, manifold pressure should reach pistonEngine_max_manifold_pressure_inHg assuming Max RPM is achieved.
					pistonEngine_manifold_pressure = Mathf.Min (pistonEngine_min_manifold_pressure_inHg, simAtmosphere_piston_only.pressure_inHg) + aircraftControl.inputThrottle * manifold_pressure_factor * manifold_pressure_range;
				}

				// Without an atmosphere the factor keeps its last value (1 by default), so half
				// throttle targets 1000 + 5000 × 0.5 = 3500 RPM.
				targetRPM = engineMinRPM + (engineMaxRPM - engineMinRPM) * aircraftControl.inputThrottle * manifold_pressure_factor;
			}
			

			float factor = 1f;
			
			// Below min RPM a turbine spools slowly, at 0.1 × the global start-time factor, toward
			// max RPM while on, whatever the throttle.
			if (engineRPM < engineMinRPM && !isPistonEngine) {
				//turbine starting
				factor = 0.1f * GlobalInput.jetEngineStartTimeFactor;
				if (engineON) {
					targetRPM = engineMaxRPM;
				}
			}
			

			// Lerp scaled by deltaTime gives an easing approach, with the rise and fall rates
			// chosen by direction.
			if (targetRPM > engineRPM) {
				engineRPM = Mathf.Lerp (engineRPM, targetRPM, Time.deltaTime * engineUPResponse * factor);
			} else {
				engineRPM = Mathf.Lerp (engineRPM, targetRPM, Time.deltaTime * engineDNResponse * factor);
			}
		} else {
			if (engineON) {
				engineRPM = Mathf.Lerp (engineRPM, engineMaxRPM, Time.deltaTime * engineUPResponse);
			} else {
				engineRPM = Mathf.Lerp (engineRPM, 0f, Time.deltaTime * engineDNResponse);
			}
		}

		// enginePercent is 0 at or below min RPM and 1 at max, so 3500 RPM gives 0.5.
		enginePercent = Mathf.Max ((engineRPM - engineMinRPM) / (engineMaxRPM - engineMinRPM), 0);

		// A running jet engine lights the afterburner at full throttle and puts it out below.
		bool burn = useThrottle && engineON && !engineDestroyed && !isPistonEngine && aircraftControl.inputThrottle >= 0.99f;
		if (burn != afterBurner) {
			afterBurner = burn;
			SendMessageUpwards (burn ? "AfterburnON" : "AfterburnOFF", SendMessageOptions.DontRequireReceiver);
		}
		if (afterBurnerRenderer) {
			afterBurnerRenderer.enabled = afterBurner;
		}
		if (afterBurnerRenderer2) {
			afterBurnerRenderer2.enabled = afterBurner;
		}


	}

	/// <summary>
	/// Re-sends the current afterburner state to listeners that need it without waiting for a
	/// change.
	/// </summary>
	void InitialStateSync ()
	{
		if (afterBurner) {
			SendMessageUpwards ("AfterburnON", SendMessageOptions.DontRequireReceiver);
		} else {
			SendMessageUpwards ("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Unlike EngineFailedDisrupt, this lets RPM wind down instead of zeroing it.
	/// </summary>
	void EngineFailed ()
	{
		engineFAILED = true;

		engineON = false;
		afterBurner = false;
		SendMessageUpwards ("AfterburnOFF", SendMessageOptions.DontRequireReceiver);

		engineDestroyed = true;
	}

	void EngineFailedDisrupt ()
	{
		disrupt = true;

		engineFAILED = true;

		engineON = false;
		afterBurner = false;
		SendMessageUpwards ("AfterburnOFF", SendMessageOptions.DontRequireReceiver);

		engineDestroyed = true;
	}

	void EngineOff ()
	{
		engineON = false;
		afterBurner = false;
		SendMessageUpwards ("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Clears all failure flags and turns the engine back on.
	/// </summary>
	void RePair ()
	{
		engineON = true;
		engineFAILED = false;
		engineDestroyed = false;
	}

	void ReFuel ()
	{
		// A failed engine stays off until RePair.
		if (!engineFAILED) {
			engineON = true;
		}
	}
}
