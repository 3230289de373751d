/*
 * Holds propeller inputs, outputs and coefficient tables in a flat row-major layout, and
 * interpolates bilinearly between table cells. At start it logs one lookup of the thrust table
 * with eight columns. FixedUpdate does nothing, so the output fields keep whatever values they are
 * given elsewhere.
 */
using UnityEngine;

public class SimPropV2 : MonoBehaviour {
	// parent engine
	public SimPistonEngine simEngine;
	
	// input
	public float prop_pitch_input;
	public float min_pitch_degree = 23f;
	public float max_pitch_degree = 58f;
	
	public float air_density;
	public float enginePower_W;
	
	// output
	public float V_tas;
	public float propRPS;
	public float thrust_N;
	public float torque_Nm;
	
	// DATCOM Table
	public float diameter_meter = 3.5052f;
	
	public float[] Cp;	// Lookup Table
	public float[] Ct;	// Lookup Table
	
	public float betaStart;
	public float[] betaSpacing;
	public float betaStep;
	
	public float[] Jspacing;
	public float Jstep;
	public int colCount;
	
	// working variable
	public float adv_ratio;
	public float prop_pitch;
	
	// Use this for initialization
	void Start () {
		// Logs the Ct value at row 0.2 and column 5.0 with eight columns per row.
		Debug.Log(LookUp(0.200f, 5.0f, Jstep, betaStep, Jspacing, betaSpacing, 8, Ct));
	}
	
	void FixedUpdate () {
	
	}
	
	/// <summary>
	/// Bilinear lookup in a row-major table. Row index = (int)(x / rowStep) and column index =
	/// (int)(y / colStep). With a step of 0.1 and x = 0.25, the row index is 2, so with 8 columns
	/// ii = 16 and kk = 24. Both the next row and the next column must exist in the table.
	/// </summary>
	float LookUp(float _row, float _col, float _rowStep, float _colStep, float[] _RowSpacing, float[] _ColSpacing, int _colCount, float[] _CTable)
	{
		float y = _col;
		float yd = _colStep;
		float[] yt = _ColSpacing;
		float x = _row;
		float xd = _rowStep;
		float[] xt = _RowSpacing;
		int xdx = (int)(x / xd);
		
		int ii = xdx * _colCount;
		int kk = ii + _colCount;
		
		// The interpolation fraction (x - xl) / xd stays within 0 to 1 only if the spacing entries
		// are exactly one step apart.
		float xl = xt[xdx];
		
		int iijj = (int)(y / yd);
		
		float yl = yt[iijj];
		
		float xll = _CTable[ii + iijj];
		float xrr = _CTable[kk + iijj];
		float xrrr = _CTable[kk + (iijj + 1)];
		// Interpolates between this row and the next at the lower column. xvaf does the same at
		// the upper column.
		float xevf = xll + (x - xl) * (xrr - xll) / xd;
		float xvaf = _CTable[ii + (iijj + 1)] + (x - xl) * (xrrr - _CTable[ii + (iijj + 1)]) / xd;
		// Blends the two row results across the column fraction (y - yl) / yd.
		return (xevf - (y - yl) * (xevf - xvaf) / yd);
	}
}
