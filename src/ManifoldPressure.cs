/*
 * Turns the engine's piston manifold pressure into a needle angle on a repeating timer. Pressure
 * scaled by conversionFactor is mapped through speedTable by linear interpolation. The angle is
 * optionally mirrored, eased and written to one axis.
 */
using UnityEngine;

public class ManifoldPressure : MonoBehaviour {

	public SimTurbineEngine engine;
	public GameObject objIndicator;
	public bool isReverse;
	public float UnitPerDash = 10f;
	public string RotateAxis = "Z";
	public float conversionFactor = 1f;
	public float pressure;
	public float[] speedTable;
	private Transform t;
	private Vector3 orgAngles;
	private float angle;
	private float temp;
	private float updatePeriod = 0.05f;


	// Use this for initialization
	void Start () {
		t = objIndicator.transform;
		orgAngles = t.transform.localEulerAngles;
		// This runs every 0.05 s from the start rather than every frame, yet the easing below
		// still uses the frame's deltaTime.
		InvokeRepeating ("SlowUpdate",0f,updatePeriod);
	}
	
	void SlowUpdate () {
		pressure = engine.pistonEngine_manifold_pressure * conversionFactor;
		angle = getSpeedFromTable(pressure,speedTable);
		
		if (isReverse) {
			angle = -angle;
		}

		// Lerp, not LerpAngle, is used here, so the value eases numerically without wrapping at
		// 360 degrees.
		temp = Mathf.Lerp (temp, angle, Time.deltaTime);
		
		switch (RotateAxis) {
			case "X":
				// The eased angle replaces the starting angle on the chosen axis instead of being
				// added to it, so zero on the gauge means 0 degrees on that axis.
				t.localEulerAngles = new Vector3 (temp, orgAngles.y, orgAngles.z);
				break;
			case "Y":
				t.localEulerAngles = new Vector3 (orgAngles.x, temp, orgAngles.z);
				break;
			case "Z":
				t.localEulerAngles = new Vector3 (orgAngles.x, orgAngles.y, temp);
				break;
		}
		
	
	}
	
	//Get appropriate indicator angle
	float getSpeedFromTable (float speed, float[] data) {
		float x = speed / UnitPerDash;
		// For example, pressure 25 with UnitPerDash 10 gives x 2.5 and returns data[2] plus half
		// the step to data[3].
		float xm = Mathf.CeilToInt (x) - 1;
		float xp = Mathf.CeilToInt (x);
		
		float ym = lookUp ((int)xm, data);
		float yp = lookUp ((int)xp, data);
		
		float a = yp - ym;
		float b = ym - a * xm;
		return a * x + b;
	}
	
	// Looks up an index on a table, returns maximum if exceeds
	float lookUp(int index, float[] data){
		if (index < 0) {
			index = 0;
		}
		if (index >= data.Length) {
			// Past the table end both neighbours clamp to the last entry, so the needle holds at
			// that value.
			index = data.Length - 1;
		}
		return data[index];
	}
}
