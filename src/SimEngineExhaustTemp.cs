/*
 * Each frame pulls exhaustTemp toward tempMax at a rate set by the squared RPM fraction, then
 * toward zero at a rate set by squared forward airspeed plus a constant.
 */
using UnityEngine;

public class SimEngineExhaustTemp : MonoBehaviour {

	public SimAircraft simAircraft;
	public SimTurbineEngine turbineEngine;

	public float exhaustTemp;
	float enginePower;
	float ramAir;
	float tempMax = 1000;

	public float coolDownFactor = 0.005f;
	public float coolerSystemFactor = 0.01f;
	public float heatUpFactor = 0.1f;

	void Update () {
		enginePower = turbineEngine.engineRPM / turbineEngine.engineMaxRPM;
		ramAir = simAircraft.fwdAirspeed;
		exhaustTemp = Mathf.Lerp (exhaustTemp, tempMax, Time.deltaTime * enginePower * enginePower * heatUpFactor);
		// Cooling runs after heating; at zero airspeed only coolerSystemFactor cools.
		exhaustTemp = Mathf.Lerp (exhaustTemp, 0, Time.deltaTime * (ramAir * ramAir * coolDownFactor + coolerSystemFactor));
	}
}
