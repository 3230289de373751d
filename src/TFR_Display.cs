/*
 * Builds a terrain-following profile each frame while active. It pitches this transform through
 * each entry of scanAngles and raycasts forward up to a speed-scaled range. For each hit it stores
 * the height above the SeaLevel object and the slant distance, then moves a curve node to plot
 * that distance. target_ASL becomes the highest hit height plus min_TFR_AGL.
 */
using UnityEngine;

public class TFR_Display : MonoBehaviour {

	public bool isActive;
	public float max_TFR_engage_ALT = 304.8f; // in meters
	public float min_TFR_AGL = 60.96f; // in meters
	public Rigidbody aircraftRig;
	public float radarMaxRange = 4000;
	public float radarMinRange = 1000; // in meters
	public float maxSpeed = 340; // 340 m/s is approximately 761 mph
	public float minSpeed = 130; // 130 m/s is approximately 290 mph
	public float radarRange = 4000; // in meters
	public float maxDisplayWidth = 0.31f;
	public float[] scanAngles;
	public  float[] altOutput;
	public float[] distOutput;
	public Transform[] TFR_Display_Curve_Nodes; // curve nodes distance from center of display should equal to DistOutput/rad*maxDisplayWidth
	public float target_ASL;
	public LayerMask radarReflectLayerMask;
	public GameObject TFR_Element_Renderer;
	private Transform t;
	private Transform tSeaLevel;
	private RaycastHit hit;
	private void Start () {
		t = transform;
		altOutput = new float[scanAngles.Length];
		distOutput = new float[scanAngles.Length];
		// Start needs an object tagged SeaLevel; without one, the .transform access throws.
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}
	
	private void Update () {
		if (isActive == false){
			TFR_Element_Renderer.SetActive(false);
		}
		else{
			TFR_Element_Renderer.SetActive(true);
			var speed = aircraftRig.velocity.magnitude;
			// Range scales linearly with speed and is then clamped. For example, 235 m/s gives
			// 1000 + 0.5*3000 = 2500 m.
			radarRange = radarMinRange + (speed - minSpeed)/(maxSpeed - minSpeed)*(radarMaxRange - radarMinRange);
			radarRange = Mathf.Min(radarRange, radarMaxRange);
			radarRange = Mathf.Max(radarRange, radarMinRange);
			// Starting at zero means terrain below sea level never lowers the target, and with no
			// hits target_ASL is just min_TFR_AGL.
			var max_ground_geoid = 0.0f;
			for (var i = 0; i < scanAngles.Length; i++){
				t.localEulerAngles = new Vector3(scanAngles[i], 0, 0);
				if (Physics.Raycast(t.position, t.forward, out hit, radarRange, radarReflectLayerMask.value)){
					altOutput[i] = hit.point.y - tSeaLevel.position.y;
					if (altOutput[i] > max_ground_geoid){
						max_ground_geoid = altOutput[i];
					}
					
					distOutput[i] = Vector3.Distance(t.position, hit.point);
					
					// When nodes exist there must be one per scan angle, because both arrays share
					// index i.
					if (TFR_Display_Curve_Nodes.Length > 0){
						// Maps distance 0..radarRange to +W/2..-W/2, where W is maxDisplayWidth.
						// With range 4000 and W 0.31, a hit at 2000 m gives 0.
						TFR_Display_Curve_Nodes[i].localPosition = new Vector3(TFR_Display_Curve_Nodes[i].localPosition.x, 
						                                                     -(distOutput[i] - radarRange/2)*(maxDisplayWidth/radarRange),
						                                                     TFR_Display_Curve_Nodes[i].localPosition.z);
					}
				}
				else{
					altOutput[i] = 0.0f;
					
					if (TFR_Display_Curve_Nodes.Length > 0){
						// A miss places the node at -W, below any hit position, and distOutput
						// keeps its previous value.
						TFR_Display_Curve_Nodes[i].localPosition = new Vector3(TFR_Display_Curve_Nodes[i].localPosition.x, 
						                                                     -(radarRange)*(maxDisplayWidth/radarRange),
						                                                     TFR_Display_Curve_Nodes[i].localPosition.z);
					}
				}
			}
			target_ASL = max_ground_geoid + min_TFR_AGL;
		}
	}
}
