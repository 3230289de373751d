/*
 * Each frame scales vertical speed by convFactor, clamps it to min..max, and scrolls the tape
 * texture by -0.04 per 1000 units. For example, 2000 gives an offset of -0.08.
 */
using UnityEngine;

public class VSI_TAPE : MonoBehaviour {
	public SimAircraft aircraft;
	public Renderer renTape;
	private float vs;
	private float uv_offset;
	public float convFactor = 196.85039f; //= 1/0.00508;        
	public float scrollFactor_per_dash = - 0.04f;
	public float unit_per_dash = 1000.0f;
	public float min = -12000.0f;
	public float max = 12000.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		vs = Mathf.Max(Mathf.Min(aircraft.verticalSpeed * convFactor, max), min);
		uv_offset = vs * scrollFactor_per_dash/unit_per_dash;
		renTape.material.SetTextureOffset("_MainTex", new Vector2(0, uv_offset));
	}
}
