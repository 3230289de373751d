/*
 * Plays the attached sound and shakes the main camera once each time forward airspeed reaches 343
 * or more, and rearms when airspeed drops below it.
 */
using UnityEngine;

public class SuoerSonicEffect : MonoBehaviour {
	public SimAircraft aircraft;
	private float aircraftSpeed;
	public bool isSuperSonic = false;

	private float superSonicSpeed = 343f;

	void Start () {
	}

	void Update () {
		aircraftSpeed = aircraft.fwdAirspeed;

		if (aircraftSpeed >= superSonicSpeed & !isSuperSonic) {
			isSuperSonic = true;
			GetComponent<AudioSource>().Play();
			Camera.main.BroadcastMessage("ShakeCamera", 5f);
		}

		if (aircraftSpeed < superSonicSpeed) isSuperSonic = false;
	}
}
