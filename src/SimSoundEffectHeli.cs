/*
 * Each physics step, it turns engine RPM, rotor RPM and rotor lift into fractions of their
 * maximums and drives the pitch and volume of the engine and blade audio sources. Volume drops to
 * a quarter while the main camera's object is on layer 10.
 */
using UnityEngine;

public class SimSoundEffectHeli : MonoBehaviour
{
		
	public float enginePitchFactor = 1.0f;
	public float bladePitchFactor = 1.0f;
	public float bladePitchMax = 1.0f;
	public float bladePitchMin = 0.7f;
	public float engineVolumeFactor = 1.0f;
	public float bladeVolumeFactor = 1.0f;
	public SimAtmosphere atmosphere;
	public SimTurbineEngine turbineEngine;
	public SimHeliRotor rotorSimulator;
	public AudioSource audioBlade;
	public AudioSource audioEngine;
	
	public float maxLiftForce;
	public float maxEngineRPM;
	public float rotorGearRatio;
	public float enginePercent;
	public float rotorPercent;
	public float bladePercent;
		
	private float volume_factor = 1.0f;
	// Use this for initialization
	void Start ()
	{
		rotorGearRatio = rotorSimulator.gearRatio;
		maxEngineRPM = turbineEngine.engineMaxRPM;
		// This equals SimHeliRotor.liftForce at full engine RPM, full throttle and an atmospheric
		// density of 1, so bladePercent is 1 there.
		maxLiftForce = maxEngineRPM * rotorSimulator.liftFactor;
	}
	
	void FixedUpdate ()
	{
		enginePercent = turbineEngine.engineRPM / maxEngineRPM;
		rotorPercent = rotorSimulator.RotorRPM / (rotorGearRatio * maxEngineRPM);
		bladePercent = rotorSimulator.liftForce / maxLiftForce;
		
		audioEngine.pitch = enginePercent * enginePitchFactor;
		
		// Blade pitch is kept within bladePitchMin to bladePitchMax, so a bladePercent of 0.5
		// plays at 0.7.
		audioBlade.pitch = Mathf.Min(Mathf.Max(bladePercent * bladePitchFactor, bladePitchMin), bladePitchMax);
		
		audioEngine.volume = enginePercent * engineVolumeFactor * volume_factor;
		audioBlade.volume = bladePercent * bladeVolumeFactor * volume_factor;
		
		// volume_factor is set after the volumes above, so a camera change takes effect on the
		// next step.
		if (Camera.main.gameObject.layer == 10)
		{
			volume_factor = 0.25f;
		}
		else
		{
			volume_factor = 1.0f;
		}
		
		
		
	}
}
