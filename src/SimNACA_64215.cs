/*
 * Sends a drag table and one of two lift tables to its hierarchy at start. The lift table depends
 * on the global easy flight setting or a per-instance easy flag. The easy choice also sends a lift
 * factor of 1.25 instead of 1.0. Start makes the choice once, so later changes to either flag have
 * no effect on tables already sent.
 */
using UnityEngine;

public class SimNACA_64215 : MonoBehaviour {

	/// <summary>
	/// Forces the easy lift table even when the global easy flight model is off.
	/// </summary>
	public bool isAlwaysEasy = false;

	/// <summary>
	/// The drag table holds flat values at both ends, 0.231 and 0.265, rather than falling to zero.
	/// </summary>
	float[] Cd = new float[47]{
		0.231f,
		0.231f,
		0.231f,
		0.231f,
		0.231f,
		0.252f,
		0.261f,
		0.259f,
		0.249f,
		0.233f,
		0.211f,
		0.186f,
		0.159f,
		0.133f,
		0.108f,
		0.086f,
		0.067f,
		0.052f,
		0.039f,
		0.03f,
		0.024f,
		0.02f,
		0.02f,
		0.022f,
		0.028f,
		0.036f,
		0.046f,
		0.058f,
		0.073f,
		0.089f,
		0.108f,
		0.128f,
		0.151f,
		0.176f,
		0.202f,
		0.227f,
		0.249f,
		0.267f,
		0.281f,
		0.288f,
		0.288f,
		0.281f,
		0.265f,
		0.265f,
		0.265f,
		0.265f,
		0.265f
	};
	/// <summary>
	/// The easy lift table holds its end values flat, -1.066 at the start and 1.162 at the end, so
	/// lift never drops to zero at the ends.
	/// </summary>
	float[] Cl_Easy = new float[47]{
		-1.066f,
		-1.066f,
		-1.066f,
		-1.066f,
		-1.191f,
		-1.278f,
		-1.332f,
		-1.335f,
		-1.352f,
		-1.325f,
		-1.277f,
		-1.210f,
		-1.126f,
		-1.029f,
		-0.924f,
		-0.816f,
		-0.707f,
		-0.595f,
		-0.481f,
		-0.365f,
		-0.246f,
		-0.125f,
		-0.001f,
		0.122f,
		0.243f,
		0.362f,
		0.478f,
		0.592f,
		0.704f,
		0.814f,
		0.921f,
		1.026f,
		1.129f,
		1.230f,
		1.323f,
		1.400f,
		1.459f,
		1.499f,
		1.516f,
		1.508f,
		1.472f,
		1.405f,
		1.304f,
		1.162f,
		1.162f,
		1.162f,
		1.162f
	};

	/// <summary>
	/// The hard lift table is zero in its first 8 and last 8 entries, so lift vanishes there. The
	/// middle entries match the easy table.
	/// </summary>
	float[] Cl_Hard = new float[47]{
		0f,
		0f,
		0f,
		0f,
		0f,
		0f,
		0f,
		0f,
		-1.352f,
		-1.325f,
		-1.277f,
		-1.210f,
		-1.126f,
		-1.029f,
		-0.924f,
		-0.816f,
		-0.707f,
		-0.595f,
		-0.481f,
		-0.365f,
		-0.246f,
		-0.125f,
		-0.001f,
		0.122f,
		0.243f,
		0.362f,
		0.478f,
		0.592f,
		0.704f,
		0.814f,
		0.921f,
		1.026f,
		1.129f,
		1.230f,
		1.323f,
		1.400f,
		1.459f,
		1.499f,
		1.516f,
		0f,
		0f,
		0f,
		0f,
		0f,
		0f,
		0f,
		0f
	};
	
	/// <summary>
	/// Takes effect only if it is called before Start runs, because Start reads isAlwaysEasy just
	/// once.
	/// </summary>
	void SetAIAircraft () {
		isAlwaysEasy = true;
	}
	
	// Use this for initialization
	void Start () {
		BroadcastMessage ("setCd", Cd);
		
		// Either flag is enough to select the easy lift table and the larger lift factor.
		if(GlobalInput.easyFlightModel || isAlwaysEasy)
		{
			BroadcastMessage ("setCl", Cl_Easy);
			BroadcastMessage ("setEasyLiftFactor", 1.25f);
		}else {
			BroadcastMessage ("setCl", Cl_Hard);
			BroadcastMessage ("setEasyLiftFactor", 1.0f);
		}
	}
}
