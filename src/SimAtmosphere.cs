/*
 * Each frame computes standard-atmosphere temperature, pressure and density from the aircraft's
 * altitude with a 6.5 K/km lapse rate; density is about 1.224 at sea level.
 */
using UnityEngine;

public class SimAtmosphere : MonoBehaviour {

	public SimAircraft aircraft;

	private float altitude;
	public float temperature;
	public float pressure;
	public float density;
	public float pressure_inHg;

	void Update () {
		altitude = aircraft.altitude;
		temperature = 288.15f - 0.0065f * altitude;

		float AT = 1f - 0.0065f * altitude / 288.15f;

		pressure = 101325f * Mathf.Pow(AT, 5.25f);
		density = 0.00348f * pressure / temperature;
		pressure_inHg = pressure * 0.000295f;
	}

}
