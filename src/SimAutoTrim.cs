/*
 * Holds an elevator airfoil and trim factor; both handlers are empty.
 */
using UnityEngine;

public class SimAutoTrim : MonoBehaviour {

	public SimAirfoil eleAirfoil;
	
	public float trimFactor;
	
	void FixedUpdate () {
	}
	
	void SetAutoTrimOffset (float _offset) {
	}
}
