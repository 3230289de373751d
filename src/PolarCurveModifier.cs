/*
 * Each frame converts the aircraft's forward airspeed to tens of km/h and interpolates two offset
 * tables at that value. The results go into the aircraft's lift and drag coefficient offsets,
 * which every SimAirfoil adds to its own coefficients.
 */
using UnityEngine;

public class PolarCurveModifier : MonoBehaviour {

	public SimAircraft aircraft;

	private float airSpeed;

	public float[] cl_offsets;
	public float[] cd_offsets;

	void Update(){

		// Example: 50 m/s × 3.6 = 180 km/h, divided by 10 gives 18, so table entry 18 stands for
		// 180 km/h.
		airSpeed = aircraft.fwdAirspeed * 3.6f / 10f;
		aircraft.airfoils_cl_offset = getClOffset (airSpeed);
		aircraft.airfoils_cd_offset = getCdOffset (airSpeed);

	}

	/// <summary>
	/// Indices past the end read as 0, so the offset fades to zero beyond the table; negative
	/// indices clamp to the first entry.
	/// </summary>
	float lookUp(int index, float[] data){
		if (index >= data.Length) {
			return 0f;
		}else if(index < 0){
			index = 0;
		}

		if (data.Length == 0) {
			return 0f;
		}

		return data [index];
	}

	float getPoint(float speed, float[] data){
		// Interpolates between entries ceil(speed)−1 and ceil(speed): at 18.4 the result is
		// data[18] + 0.4·(data[19] − data[18]), and at exactly 18 it is data[18].
		float AL1 = Mathf.CeilToInt(speed) - 1; 
		float AL2 = Mathf.CeilToInt(speed);

		float p = lookUp ((int)AL1, data);
		float q = lookUp ((int)AL2, data);
		float m = q - p; 
		float c = p - m * AL1; 

		float predicted_value = m * speed + c;

		return predicted_value;

	}

	float getClOffset(float speed){
	
		return getPoint (speed, cl_offsets);
	
	}

	float getCdOffset(float speed){
	
		return getPoint (speed, cd_offsets);

	}

}
