/*
 * Turns the simulated internal fuel quantity into a needle angle through a lookup table and eases
 * the indicator toward it around one local axis. Update scales the fuel by the difficulty factor,
 * interpolates the table, optionally negates the result, and then applies it as an offset from the
 * rotation captured in Start.
 */
using UnityEngine;

public class FUEL_QUAN_VOL : MonoBehaviour
{
	public SimFuelConsumption simFuelConsump;

	public GameObject objIndicator;

	public bool isReverse;

	public float fuel_vol_L;

	public float[] dataTable;

	private Vector3 orgAngles;

	private float angle;

	private float targetAngle;

	public float UnitPerDash = 100f;

	public string RotateAxis = "Z";

	private Transform t;

	private void Start()
	{
		this.t = this.objIndicator.transform;
		this.orgAngles = this.t.transform.localEulerAngles;
	}

	private void Update()
	{
		this.fuel_vol_L = (float)this.simFuelConsump.currentIntFuel * GlobalDifficulty.fuelConsumptionScale;
		this.targetAngle = this.getDataFromTable(this.fuel_vol_L, this.dataTable);
		if (this.isReverse)
		{
			this.targetAngle = -this.targetAngle;
		}
		this.angle = Mathf.LerpAngle(this.angle, this.targetAngle, Time.deltaTime);
		string rotateAxis = this.RotateAxis;
		switch (rotateAxis)
		{
		case "X":
			this.t.localEulerAngles = new Vector3(this.orgAngles.x + this.angle, this.orgAngles.y, this.orgAngles.z);
			break;
		case "Y":
			this.t.localEulerAngles = new Vector3(this.orgAngles.x, this.orgAngles.y + this.angle, this.orgAngles.z);
			break;
		case "Z":
			this.t.localEulerAngles = new Vector3(this.orgAngles.x, this.orgAngles.y, this.orgAngles.z + this.angle);
			break;
		}
	}

	private float getDataFromTable(float speed, float[] data)
	{
		// With UnitPerDash 100 and a reading of 250, num is 2.5, so entries 2 and 3 are read and
		// the result is data[2] + 0.5 × (data[3] − data[2]). Beyond either end both indices clamp
		// to the same entry, so the angle holds the first or last value.
		float num = speed / this.UnitPerDash;
		float num2 = (float)Mathf.CeilToInt(num) - 1f;
		float num3 = (float)Mathf.CeilToInt(num);
		float num4 = this.lookUp((int)num2, data);
		float num5 = this.lookUp((int)num3, data);
		float num6 = num5 - num4;
		float num7 = num4 - num6 * num2;
		return num6 * num + num7;
	}

	private float lookUp(int index, float[] data)
	{
		if (index < 0)
		{
			index = 0;
		}
		if (index >= data.Length)
		{
			index = data.Length - 1;
		}
		return data[index];
	}
}
