using UnityEngine;

/// <summary>
/// Marks an AI plane and holds its flight parts (model, controls and autopilot), found in its
/// hierarchy when not set.
/// </summary>
public class AIPlane : MonoBehaviour {

	public SimAircraft aircraft;
	public SimAircraftControl control;
	public SimPlaneAutoPilot autopilot;

	void Awake () {
		if (aircraft == null) {
			aircraft = GetComponentInChildren<SimAircraft> ();
		}
		if (control == null) {
			control = GetComponentInChildren<SimAircraftControl> ();
		}
		if (autopilot == null) {
			autopilot = GetComponentInChildren<SimPlaneAutoPilot> ();
		}
	}
}
