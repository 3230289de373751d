/*
 * Draws the map overlay for the map camera. While enabled, it rebuilds a group of markers every 4
 * s: coloured blips for aircraft and ground vehicles, base names with a health percentage and
 * flag, spawn points for the player's vehicle type and side, and named objects. Every frame,
 * Update publishes the camera's orthographic size for MapTextItemController and moves and scales
 * the player and main-target icons. FixedUpdate clamps the zoom and scales the pan speed with it.
 * Enabling turns scene fog off and disabling turns it back on.
 */
using UnityEngine;

public class MapUIController : MonoBehaviour {
	public static float mapCameraOrthoSize;
	
	public TranslateCamera translateCamera;
	
	public Camera mapCamera;
	
	public GameObject playerIcon;
	public GameObject mainTargetIcon;

	public GameObject mapText_prefab;
	public GameObject mapFlagIcon_prefab;

	public GameObject mapBlip_BLACK_Icon_prefab;
	public GameObject mapBlip_BLUE_Icon_prefab;
	public GameObject mapBlip_RED_Icon_prefab;
	
	public Transform tMapTextGroup;
	
	public GameObject mainTarget;
	public GameObject player;

	private float translateSpeed = 2f;
	public int maxZoomOut = 50000;
	public int maxZoomIn = 500;

	void Start () {
		// The map starts halfway out: maxZoomOut 50000 gives 25000.
		mapCamera.orthographicSize = maxZoomOut/2f;
	}
	
	void OnEnable () {
		// Destroy takes effect at the end of the frame, so childCount and the GetChild indices
		// stay stable during the loop.
		for (int i = 0; i < tMapTextGroup.childCount; i++) {
			Destroy(tMapTextGroup.GetChild(i).gameObject);
		}
		// The check prevents a second repeating timer if one is still running.
		if(!IsInvoking("UpdateTextOnMap"))
		InvokeRepeating("UpdateTextOnMap", 0f, 4f);
		
		UpdateTextOnMap();

		
		RenderSettings.fog = false;
	}
	
	void OnDisable () {
		CancelInvoke("UpdateTextOnMap");
		RenderSettings.fog = true;
	}
	
	void UpdateTextOnMap () {
		
		for (int i = 0; i < tMapTextGroup.childCount; i++) {
			Destroy(tMapTextGroup.GetChild(i).gameObject);
		}
		
		OwnerInfo[] al_players = FindObjectsOfType(typeof(OwnerInfo)) as OwnerInfo[];
		foreach (OwnerInfo owner in al_players) {

			GameObject _t = owner.gameObject;
			if( _t.tag == "Aircraft" || _t.tag == "GroundVehicle" ){
				bool to_ignore = false;
				GameObject tmp_ico = mapBlip_BLACK_Icon_prefab;
				// For side 1, layer 13 shows blue and layer 15 red; side 2 swaps them. In
				// Realistic mode red blips are skipped, and any other layer or side stays black.
				if(Global.playerSide == 1){
					if(_t.layer == 13){
						tmp_ico = mapBlip_BLUE_Icon_prefab;
					}
					else if(_t.layer == 15){
						tmp_ico = mapBlip_RED_Icon_prefab;
						if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic){
							to_ignore = true;
						}
					}
				}
				else if(Global.playerSide == 2){
					if(_t.layer == 15){
						tmp_ico = mapBlip_BLUE_Icon_prefab;
					}
					else if(_t.layer == 13){
						tmp_ico = mapBlip_RED_Icon_prefab;
						if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic){
							to_ignore = true;
						}
					}
				}
				if(!to_ignore){
					GameObject _tmp = Instantiate( tmp_ico) as GameObject;
					_tmp.transform.SetParent(tMapTextGroup, false);
					// Blips and labels sit 500 below this object and flags 1000 below; only x and
					// z come from the unit.
					_tmp.transform.position = new Vector3(_t.transform.position.x, transform.position.y - 500f, _t.transform.position.z);
				}
			}

  		}
		
		BaseManagement[] allBases = FindObjectsOfType(typeof(BaseManagement)) as BaseManagement[];
  		if(allBases.Length > 0){
  			// One failing base, such as one missing refSpawnLocation, ends the loop for the
  			// remaining bases and logs only the message; spawn labels are still drawn afterwards.
  			try{
		  		foreach(BaseManagement _base in allBases){
		  			GameObject MapText = Instantiate(mapText_prefab) as GameObject;
		  			MapText.transform.SetParent(tMapTextGroup, false);
		  			MapText.transform.position = new Vector3(_base.transform.position.x, transform.position.y - 500f, _base.transform.position.z);
		  			// The sign is dropped here: an ownerHealth of -73.6 shows "(74%)", and the
		  			// sign chooses the colour and flag below.
		  			MapText.GetComponent<TextMesh>().text = _base.refSpawnLocation.locationName + " (" + Mathf.Abs(Mathf.Round(_base.ownerHealth)).ToString() + "%)";
		  			GameObject FlagIcon = Instantiate(mapFlagIcon_prefab) as GameObject;
		  			FlagIcon.transform.SetParent(tMapTextGroup, false);
		  			FlagIcon.transform.position = new Vector3(_base.transform.position.x, transform.position.y - 1000f, _base.transform.position.z);

		  			// Positive health always uses team_1_flag and negative health team_2_flag,
		  			// while the text colour depends on playerSide; zero gives black text and no
		  			// flag.
		  			if(_base.ownerHealth > 0){
		  				if(Global.playerSide == 1){
		  					MapText.GetComponent<TextMesh>().color = Color.blue;
		  				}
		  				else if(Global.playerSide == 2){
		  					MapText.GetComponent<TextMesh>().color = Color.red;
		  				}
		  				FlagIcon.GetComponent<MapTextItemController>().icon_Renderer.material.SetTexture("_MainTex", _base.team_1_flag);
		  			}
		  			else if(_base.ownerHealth < 0){
		  				if(Global.playerSide == 1){
		  					MapText.GetComponent<TextMesh>().color = Color.red;
		  				}
		  				else if(Global.playerSide == 2){
		  					MapText.GetComponent<TextMesh>().color = Color.blue;
		  				}
		  				FlagIcon.GetComponent<MapTextItemController>().icon_Renderer.material.SetTexture("_MainTex", _base.team_2_flag);
		  			}
		  			else{
		  				MapText.GetComponent<TextMesh>().color = Color.black;
		  				Destroy(FlagIcon);
		  			}
		  		}
  			}
  			catch(System.Exception ex){
  				Debug.LogWarning(ex.Message);
  			}
  		}
		SpawnLocation[] spawns = FindObjectsOfType(typeof(SpawnLocation)) as SpawnLocation[];
  		
		foreach (SpawnLocation spawn in spawns) {
			// The enum name is compared case-insensitively, so a spawn type Tank matches "tank".
			if(spawn.spawnType.ToString().ToLower() == Global.PlayerAircraftType.ToLower()){
				
				if(!spawn.hideFromMap && spawn.team_id == Global.playerSide){
					RenderTextOnMap(spawn.locationName, spawn.transform.position, Color.blue);
				}
				
			}
  		}
		// This second OwnerInfo scan labels every object with appearOnMap in green, including
		// units already drawn as blips.
		OwnerInfo[] al_dynamic_spawns = FindObjectsOfType(typeof(OwnerInfo)) as OwnerInfo[];
		
		foreach (OwnerInfo spawn in al_dynamic_spawns) {
			if(spawn.appearOnMap){
				RenderTextOnMap(spawn.ownerName, spawn.transform.position, Color.green);
			}
  		}
  		
  		// The tag is built from the side: side 2 looks for "MainTargetSide2". A null result hides
  		// the icon in Update.
  		mainTarget = GameObject.FindGameObjectWithTag("MainTargetSide" + Global.playerSide.ToString());
	}
	
	void RenderTextOnMap (string s, Vector3 pos, Color _color) {
		GameObject MapText = Instantiate(mapText_prefab) as GameObject;
		MapText.transform.SetParent(tMapTextGroup, false);
		MapText.transform.position = new Vector3(pos.x, transform.position.y - 500f, pos.z);
		MapText.GetComponent<TextMesh>().text = s;
		MapText.GetComponent<TextMesh>().color = _color;
	}

	void FixedUpdate () {
		
		mapCamera.orthographicSize = Mathf.Clamp( mapCamera.orthographicSize, maxZoomIn, maxZoomOut);
		// Pan speed grows with zoom: an orthographic size of 10000 gives a speed of 20000.
		translateCamera.translateSpeed = mapCamera.orthographicSize * translateSpeed;
	}
	
	void Update () {
		mapCameraOrthoSize = mapCamera.orthographicSize;

		// While null, the player is searched for by tag each frame; the icon stays hidden in the
		// frame it is found and shows from the next.
		if(player == null){
			player = GameObject.FindGameObjectWithTag("Player");
			playerIcon.SetActive(false);
		}
		else{
			playerIcon.SetActive(true);
			// The icon scales with zoom so its screen size holds, and it copies only the player's
			// yaw.
			playerIcon.transform.localScale = new Vector3 (mapCamera.orthographicSize/5, mapCamera.orthographicSize/5, mapCamera.orthographicSize/5);
			playerIcon.transform.position = new Vector3 (player.transform.position.x, playerIcon.transform.position.y, player.transform.position.z);
			playerIcon.transform.eulerAngles = new Vector3 (0, player.transform.eulerAngles.y, 0);
		}
		
		if(mainTarget == null){
			mainTargetIcon.SetActive(false);
		}
		else{
			mainTargetIcon.SetActive(true);
			// The target icon is a tenth of the orthographic size, half the player icon's scale.
			mainTargetIcon.transform.localScale = new Vector3 (mapCamera.orthographicSize/10, mapCamera.orthographicSize/10, mapCamera.orthographicSize/10);
			mainTargetIcon.transform.position = new Vector3 (mainTarget.transform.position.x, mainTargetIcon.transform.position.y, mainTarget.transform.position.z);
		}
		
	}
}
