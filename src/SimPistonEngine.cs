/*
 * Models a piston engine's state each physics step. Engine RPM follows the linked propeller's
 * speed through a gear ratio, while manifold pressure and power follow a squared throttle curve
 * with an idle floor. simProp must be assigned before the first FixedUpdate.
 */
using UnityEngine;

public class SimPistonEngine : MonoBehaviour {
	
	public SimPropV2 simProp;
	
	public float throttle_input;
	public float throttle_idle = 0.003f;
	public float mixture_input;
	public float prop_pitch_input = 1f;
	
	public float propRPM;
	public float min_RPM = 500f;
	public float max_RPM = 3000f;
	
	public float enginePower_HP;
	public float max_HP = 1700f;
	
	public float engineRPM;
	
	public float engineTemp_C;
	
	public float fuel_air_ratio;
	
	public float manifold_Pressure_inHg;
	public float min_Manifold_P_inHg = 4.0f;
	public float max_Manifold_P_inHg = 29.9f;
	
	public float fuelFlow_lbs_per_s;
	public float bsfc_lbs_per_hp_hr = 0.591f;
	
	public float gearRatio = 2.38f;
	
	float delta_MP;
	float powerFactor = 1.0f;
	float atm_density;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		// Sea-level baseline for manifold pressure, reset every step.
		atm_density = 29.9f;
		propRPM = simProp.propRPS * 60f;
		// For example, 20 prop revolutions per second gives 1200 prop RPM and 2.38 * 1200 = 2856
		// engine RPM.
		engineRPM = gearRatio * propRPM;
		
		// At throttle 0.5 the factor is 0.25, so delta_MP = (4.0 - 29.9) * 0.75 = -19.425 and
		// manifold pressure is 10.475 inHg. At full throttle delta_MP is 0.
		delta_MP = (min_Manifold_P_inHg - max_Manifold_P_inHg) * (1f - throttle_factor(throttle_input));
		manifold_Pressure_inHg = atm_density + delta_MP;
		
		// At throttle 0.5 this gives 1700 * 1 * 0.25 = 425 HP.
		enginePower_HP = max_HP * powerFactor * throttle_factor(throttle_input);
	}
	
	float throttle_factor(float input)
	{
		// Squaring makes the response gentle at low input. The idle floor keeps the factor at
		// 0.003 or more, so zero throttle still yields a small power.
		return Mathf.Max(input * input, throttle_idle);
	}
	
	float pitch_factor(float input)
	{
		return input * input;
	}
	
	float mixture_factor(float input)
	{
		return 2.0f - input * input;
	}
}
