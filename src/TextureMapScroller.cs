using UnityEngine;

/***************************************************************
 * this script is to be attached to a mesh inside ShaderFarValley, !! NOT to ShaderFarValley itself!!
 * for damage UI control
 * the damage position will change with textureScroll of each part,
 * we need to apply textureScroll to the texture of our UI 'dmg' 
 * ************************************************************/
public class TextureMapScroller : MonoBehaviour {
	
	public Transform aircraft;
	
	public float uv_X;
	public float uv_Y;
	
	Transform tSeaLevel;
	Transform t;
	
	// Use this for initialization
	void Start () {
		t = transform;
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		
		//slow update
        InvokeRepeating("SlowUpdate", 0.5f, 1f);
	} // Start()
	 
	// called once per second
	void SlowUpdate () {
		// Offset is the map-plane distance from the sea level object over 200000, so 20000 units
		// east moves the texture 0.1 in U.
		uv_X = (t.position.x-tSeaLevel.position.x) / (200000);
		uv_Y = (t.position.z-tSeaLevel.position.z) / (200000);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex",(new Vector2(uv_X,uv_Y)));
				
		// Only yaw is copied, turning the map flat around its own axis to match the aircraft
		// heading.
		t.localEulerAngles = new Vector3(0, 0, aircraft.eulerAngles.y);
	} // SlowUpdate()
} // class
