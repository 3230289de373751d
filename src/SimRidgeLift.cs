/*
 * Copies the aircraft's wind each physics step and, while it blows, raycasts to terrain within 30×
 * the wind speed, drawing the hit normal and the wind as debug rays.
 */
using UnityEngine;

public class SimRidgeLift : MonoBehaviour {

	public SimAircraft aircraft;
	public LayerMask terrainLayer;

	Transform t;
	RaycastHit hit;

	float maxAGLfactor = 30f;

	Vector3 vWind;

	void Start () {
	
		t = transform;

	}

	void FixedUpdate () {
	
		// Uses the wind from the previous step.
		float windMag = vWind.magnitude;

		vWind = aircraft.vWind;

		if (windMag > 0f) {

			if (Physics.Raycast (t.position, Vector3.down, out hit, windMag * maxAGLfactor, terrainLayer.value)) {

				Debug.DrawRay (t.position, hit.normal, Color.red);
				Debug.DrawRay (t.position, vWind, Color.blue);
	
			}
	
		}

	}

}
