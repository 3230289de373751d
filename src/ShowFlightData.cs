/*
 * Draws altitude in feet above the tagged sea-level object, speed in knots and heading as red GUI
 * labels.
 */
using UnityEngine;

public class ShowFlightData : MonoBehaviour {

	public SimAircraft aircraft;
	public Transform seaLevel;


	void OnGUI(){
		if (!seaLevel) {
			GameObject go = GameObject.FindGameObjectWithTag ("SeaLevel");
			if (go) {
				seaLevel = go.transform;
			}
			// Skips drawing on each frame until the sea-level object is found.
			return;
		}
		float speedKmH = aircraft.fwdAirspeed;
		// The chain 3.6 × 0.6213712 × 0.86897624 ≈ 1.944 turns metres per second into knots, so
		// 100 reads 194 kts.
		float speedMpH = speedKmH * 3.6f;
		float alt = transform.position.y - seaLevel.position.y;
		GUI.color = Color.red;
		GUI.Label (new Rect (0, 50, 200, 100), (Mathf.Round(alt*3.28084f)) + " ft");
		GUI.Label (new Rect (0, 200, 200, 100), (Mathf.Round(speedMpH*.6213712f*.86897624f)) + " kts");
		GUI.Label (new Rect (0, 250, 200, 100), (Mathf.Round(transform.eulerAngles.y)) + " degree");



	}


}
