/*
 * Scrolls an airspeed tape texture each frame from forward airspeed converted to knots, scaled by
 * the density of the SimAtmosphere fetched in Start, and capped at maxSpd.
 */
using UnityEngine;

public class ASI_TAPE_UV : MonoBehaviour {

	public SimAircraft		aircraft;
	public Renderer 		objTape;
	public bool 			isScrollY = true;
	public float 			convertionFactor = 1.9438444f;			// [m/s => knots]
	public float 			scrollFactor_per_dash = -0.04f;
	public float 			unit_per_dash = 100.0f;
	public float			minimumSpd;
	public float 			maxSpd = 1400;

	public float 			uv_X, uv_Y;

	private float 			air_speed, uv_offset;
	private SimAtmosphere 	atm;


	// Use this for initialization
	void Start () {
		atm = aircraft.gameObject.GetComponent<SimAtmosphere>();

	}
	
	// Update is called once per frame
	void Update () {

		air_speed = aircraft.fwdAirspeed  * convertionFactor * atm.density;
		air_speed = Mathf.Min(air_speed, maxSpd);
	
		// Below minimumSpd the tape stays at zero offset; with minimumSpd 40, 140 knots gives (140
		// - 40) * -0.04 / 100 = -0.04.
		if (air_speed >= minimumSpd){
			uv_offset = (air_speed - minimumSpd)  * scrollFactor_per_dash / unit_per_dash;
		} else {
			uv_offset = 0;
		}
	
		// Only the chosen axis is written, so the other keeps its Inspector value.
		if (isScrollY){
			uv_Y = uv_offset;
		} else {
			uv_X = uv_offset;
		}
	
		objTape.material.SetTextureOffset("_MainTex", new Vector2(uv_X, uv_Y));
	
	}
}
