/*
 * Draws on-screen markers for colliders found by a periodic sphere scan. SlowUpdate, every
 * updateTime seconds after a 5 s delay, collects colliders around t and fills name and health
 * arrays that stay index-aligned with them. OnGUI, after several early-out checks, filters those
 * colliders by tag and passes each one to highlightTarget. highlightTarget places the target on
 * screen and calls DrawHighlight, which draws either a texture with an optional distance or a name
 * with health.
 */
using UnityEngine;

public class HUDHightLightScript : MonoBehaviour {

	public static bool isActive;
	public LayerMask layerMask;
	public float minRadius;
	public static float radarRadiusFactor = 1f;
	public float radarRadius = 100000f;
	public Collider[] cacheTargetColliders; 
	public Color markColor = Color.blue;
	public Texture2D texture;
	public string objectTag;
	public string distanceUnit = "nm";
	public float distanceConvertionFactor = 0.000539957f;
	public float updateTime = 2.0f;
	public bool calcDistance;
	public bool HUD_active = true;
	public float textureSize = 1.0f;
	public bool isDot;
	public Transform t;
	private GUIStyle guiStyle;
	private Camera cam;
	private GameObject uiLoadingPanel;
	private SimDamagablePart simDamage;
	private OwnerInfo info;
	private string[] target_names;
	private float[] target_damages;
	private Vector3 heading;
	private float front_behind;
	private Vector3 screenPos;
	private float tx;
	private float ty;
	private string healthFormat;
	private string rangeFormat;
	private float dist;

	
	void Start () {
		// Markers scale with screen width above 1024 pixels: a width of 2048 gives 2 × 0.75 = 1.5,
		// while narrower screens stay at 0.75.
		textureSize = Mathf.Max (Screen.width / 1024f, 1f) * 0.75f;
		isActive = true;
		// Dot markers are removed unless the HUD is off, and textureless markers are removed in
		// Realistic mode; Destroy takes effect at the end of the frame, so the rest of Start still
		// runs.
		if (!GlobalNetwork.isNoHUD && isDot) {
			Destroy(gameObject);
		}
		if (texture == null && GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic) {
			Destroy(gameObject);
		}

		Font ArialFont = (Font)Resources.GetBuiltinResource (typeof(Font), "Arial.ttf");
		guiStyle = new GUIStyle();
		guiStyle.font = ArialFont;
		guiStyle.fontSize = 16;
		InvokeRepeating ("SlowUpdate", 5.0f, updateTime);
		uiLoadingPanel = GameObject.Find("ui Loading Panel");
	}
	void SlowUpdate(){
		if (t) {
				// FloatingOrigin.isActive is held false while the scan and the array fills run,
				// and is set back to true afterwards.
				FloatingOrigin.isActive = false;
				cacheTargetColliders = Physics.OverlapSphere (t.position, radarRadius * radarRadiusFactor, layerMask.value);
				// Both arrays are rebuilt at the collider count, so index i in each describes
				// cacheTargetColliders[i], which DrawHighlight relies on through its index
				// argument.
				target_names = new string[cacheTargetColliders.Length];
				target_damages = new float[cacheTargetColliders.Length];
				for (int i=0; i<cacheTargetColliders.Length; i++) {
						info = cacheTargetColliders [i].gameObject.GetComponent<OwnerInfo> ();
						if (info) {
								// An owner with a null or empty name is labelled "Guest"; a
								// collider with no OwnerInfo gets an empty name.
								if (info.ownerName == string.Empty || info.ownerName == null) {
										target_names [i] = "Guest";
								} else {
										target_names [i] = info.ownerName;
								}
						} else {
								target_names [i] = string.Empty;
						}
						simDamage = cacheTargetColliders [i].gameObject.GetComponent<SimDamagablePart> ();
						if (simDamage) {
								if(info!=null && !info.showHealthPercent){ 
									// -1 means no health to show: it is set when the owner hides
									// its health or there is no SimDamagablePart; otherwise health
									// is floored at 0.
									target_damages [i] = -1;
								}else{
									target_damages [i] = Mathf.Max (simDamage.health_percent, 0);
								}
						} else {
								target_damages [i] = -1;
						}
				}
				FloatingOrigin.isActive = true;
		}
	}
	
	void DisableHUDs(){
	HUD_active = false;
	}
	
	void EnableHUDs(){
	HUD_active = true;
	}
	
	void OnGUI(){

	if(uiLoadingPanel && uiLoadingPanel.activeSelf){return;}
	if(!isActive){
	return;
	}
	
	cam = Camera.main;
	// t is reset to the main camera on each GUI pass, so after the first pass the scan and the
	// distances centre on the camera.
	t = cam.transform;
	
	if(AudioListener.pause){
	return;
	}
	
	if(!HUD_active){
	return;
	}
	
	
	if(!BlackOutRedOutController.showHUD){
	return;}	
				for (int i = 0; i < cacheTargetColliders.Length; i++) {
			Collider target_Collider = cacheTargetColliders [i];
						if (target_Collider!=null) {
								GameObject go = target_Collider.gameObject;
								if (go != null) {
										
										if ((go.transform.parent != null) && (go.transform.parent.tag == "Player")) { continue; }
					
										// An empty objectTag shows only untagged objects,
										// "ShowAll" shows every object, and any other value shows
										// only that tag; children of a "Player"-tagged parent are
										// always skipped first.
										if (objectTag == null || objectTag == string.Empty || objectTag == "ShowAll") {
												if (go.tag == "Untagged" || objectTag == "ShowAll") {
				
														highlightTarget (go, i);
												}
										} else {
												if (go.tag == objectTag) {
						
														highlightTarget (go, i);
												}
										}
								}
						}
				}
	}

	void highlightTarget(GameObject go,int j){

	if(go==null)return;
	if(cam==null)return;
	
	
	heading = go.transform.position - cam.transform.position;
	front_behind = Vector3.Dot(cam.transform.forward, heading);
	
	screenPos = cam.WorldToScreenPoint(go.transform.position);
	tx = screenPos.x;
	// GUI coordinates grow downward, so the screen y is flipped.
	ty = Screen.height - screenPos.y ;
	
	// Only targets in front of the camera are drawn, pinned at least 25 pixels inside each screen
	// edge.
	if(front_behind>0.0f){
	
		if(tx>Screen.width - 25.0f)tx = Screen.width - 25.0f ;
		if(tx<25.0f)tx = 25.0f;
		if(ty<25.0f)ty = 25.0f;
		if(ty>Screen.height - 25.0f)ty = Screen.height -25.0f;
		DrawHighlight(tx, ty, go, j);
	
	}
	
	}
	
	void DrawHighlight(float tx,float ty, GameObject go, int k){
	
	healthFormat = "{0:0}%";
	rangeFormat = " ({0:0 . 00}" + distanceUnit + ")";
	
	guiStyle.normal.textColor = markColor;
	
	
	
	if(texture){
	
	if(calcDistance){
	dist = Mathf.Round(Vector3.Distance(t.position,go.transform.position));
	
	// Targets closer than minRadius get neither a label nor a texture when calcDistance is on.
	if(dist < minRadius)return;
	
	if(!isDot){
	GUI.Label(new Rect(tx,ty+10.0f,100,100),string.Format(rangeFormat,dist * distanceConvertionFactor), guiStyle);
			}
		}
		
		// The position offset uses the texture's unscaled size, while the drawn width and height
		// are scaled by textureSize.
		GUI.DrawTexture(new Rect(tx-texture.width/2f,ty-texture.height,texture.width*textureSize,texture.height*textureSize),texture);
	}else{
	
	// A zero conversion factor hides the name labels entirely, and a -1 damage entry shows the
	// bracketed name instead of a percentage.
	if(distanceConvertionFactor == 0){return;}
	if(target_damages[k] != -1){
	GUI.Label(new Rect(tx,ty+10.0f,100,100),target_names[k] + string.Format(healthFormat,target_damages[k]), guiStyle);
	}else{
	GUI.Label(new Rect(tx,ty+10.0f,100,100),"[ " + target_names[k] + " ]",guiStyle);
		}
	}
	}
}
