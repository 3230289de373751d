/*
 * Scrolls a tape texture each frame from the aircraft altitude, converted to feet and capped at
 * max_conv_ALT, by shifting the material's main texture offset along one axis.
 */
using UnityEngine;

public class ALT_TAPE_UV : MonoBehaviour {

	public SimAircraft		aircraft;
	public Renderer 		objTape;
	public bool 			isScrollY = true;
	public float 			convertFactor = 3.28084f;		// [m => feet]
	public float 			scrollFactor_per_dash = -0.04f;
	public float 			unit_per_dash = 100.0f;
	public float			max_conv_ALT = 48500;

	public float 			uv_X, uv_Y;

	private float 			converted_alt, uv_offset;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		converted_alt = Mathf.Min(aircraft.altitude * convertFactor, max_conv_ALT);
	
		// Each unit_per_dash feet moves the texture by scrollFactor_per_dash; 1000 m gives 3280.84
		// ft and an offset of about -1.312.
		uv_offset = converted_alt * scrollFactor_per_dash / unit_per_dash;
	
		if (isScrollY){
			uv_Y = uv_offset;
		} else {
			uv_X = uv_offset;
		}
	
		objTape.material.SetTextureOffset("_MainTex", new Vector2(uv_X, uv_Y));
	
	}
}
