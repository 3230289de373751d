/*
 * Drives a fuel-quantity needle. Each frame, internal fuel times fuelDensity times
 * GlobalDifficulty.fuelConsumptionScale gives fuel_quantity_kg, which convFactor converts. The
 * table lookup turns that value into an angle, and the needle eases toward it as an offset from
 * its starting rotation on the chosen axis.
 */
using UnityEngine;

public class FUEL_QUAN : MonoBehaviour {
	public SimFuelConsumption simFuelConsump;
	public GameObject objIndicator;
	public bool isReverse;
	public float UnitPerDash = 100f;
	public string RotateAxis = "Z";
	public float convFactor = 2.2f;
	public float fuel_quantity;
	public float fuel_quantity_kg;
	public float[] dataTable;

	private Vector3 orgAngles;
	private float angle;
	private float targetAngle;
	private Transform t;
	// Use this for initialization
	void Start () {
		t = objIndicator.transform;
		orgAngles = t.transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
        fuel_quantity_kg = simFuelConsump.currentIntFuel * simFuelConsump.fuelDensity * GlobalDifficulty.fuelConsumptionScale;
		fuel_quantity = fuel_quantity_kg * convFactor;
		targetAngle = getDataFromTable(fuel_quantity,dataTable);
		angle = Mathf.LerpAngle(angle, isReverse ? -targetAngle : targetAngle, Time.deltaTime);
		
		// Any RotateAxis other than "X", "Y" or "Z" leaves the needle untouched.
		switch (RotateAxis) {
		case "X":
			t.localEulerAngles = new Vector3 (orgAngles.x + angle, orgAngles.y, orgAngles.z);
			break;
		case "Y":
			t.localEulerAngles = new Vector3 (orgAngles.x, orgAngles.y + angle, orgAngles.z);
			break;
		case "Z":
			t.localEulerAngles = new Vector3 (orgAngles.x, orgAngles.y, orgAngles.z + angle);
			break;
		}
	}
	
	//Get appropriate indicator angle
	float getDataFromTable (float speed, float[] data) {
		float x = speed / UnitPerDash;
		float xm = Mathf.CeilToInt (x) - 1;
		float xp = Mathf.CeilToInt (x);
		
		float ym = lookUp ((int)xm, data);
		float yp = lookUp ((int)xp, data);
		
		float a = yp - ym;
		float b = ym - a * xm;
		// This equals ym + a * (x - xm), so a whole x lands exactly on its entry: x 3 gives xm 2,
		// xp 3 and returns data[3].
		return a * x + b;
	}
	
	// Looks up an index on a table, returns maximum if exceeds
	float lookUp(int index, float[] data){
		if (index < 0) {
			index = 0;
		}
		// Past the table end both neighbours clamp to the last entry, so the slope is zero and the
		// needle holds at the final value; negative input likewise holds at data[0].
		if (index >= data.Length) {
			index = data.Length - 1;
		}
		return data[index];
	}
}
