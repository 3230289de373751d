/*
 * Each frame passes altitude/serviceMaxAltitude through a curve and sets the aircraft's drag scale
 * to one minus the result, never below zero.
 */
using UnityEngine;

public class SimAircraftDragPerformance : MonoBehaviour {

	public SimAircraft simAircraft;

	public AnimationCurve curveDragAltitude;
	public float altDragFactor;

	public float serviceMaxAltitude = 8500f;

	void Update () {
	
		altDragFactor = Mathf.Max(1f - curveDragAltitude.Evaluate(simAircraft.altitude / serviceMaxAltitude), 0f);

		simAircraft.dragAltitudeFactor = altDragFactor;

	}

}
