/*
 * Switches between the flight view and a top-down map. EnableMap turns on the map camera, its
 * light, the pan and UI objects, hides the sun and moon, and tells the player's object to drop its
 * scope and start autopilot. It then centres the map. DisableMap reverses those switches and sends
 * ResumeAutoPilot. JumpToPlayerLocation picks an orthographic zoom from the vehicle type, or from
 * the room name when there is no player, and pans there.
 */
using UnityEngine;

public class MapCameraController : MonoBehaviour {
	public PinchZoom pinchZoom;
	public TranslateCamera translateCamera;
	public MapUIController mapUIController;
	
	public Light sunLight;
	public Light moonLight;
	public Light myLight;
	public float autoZoomFactor = 1f;
	public Camera myCamera;
	
	public static float mapLightIntensity = 1.5f;
	
	GameObject player;
	Transform t_org;
	
	void Start () {
		// player is still null here, so the first DisableMap sends no ResumeAutoPilot.
		DisableMap();
		
		// t_org keeps the camera's starting position; JumpToLocation reuses its height so panning
		// never changes altitude.
		t_org = new GameObject().transform;
		t_org.parent = this.transform;
		t_org.position = myCamera.transform.position;
		t_org.name = "t_org_camera";
	}
	
	public void EnableMap () {
		myLight.intensity = mapLightIntensity;
		
		GameObject playerPlane = GameObject.FindGameObjectWithTag("Player");
		if(playerPlane){
			playerPlane.BroadcastMessage("TurnOff_Scope", SendMessageOptions.DontRequireReceiver);
		}
		

		translateCamera.gameObject.SetActive(true);
		mapUIController.gameObject.SetActive(true);
		sunLight.gameObject.SetActive(false);
		moonLight.gameObject.SetActive(false);
		myLight.enabled = true;
		myCamera.enabled = true;

		if(playerPlane){
			playerPlane.BroadcastMessage("StartAutoPilot", SendMessageOptions.DontRequireReceiver);
		}
		
		Invoke("JumpToPlayerLocation", 0f);
		
		
	}
	
	public void DisableMap () {
		if(player){
			player.BroadcastMessage("ResumeAutoPilot", SendMessageOptions.DontRequireReceiver);
		}

		translateCamera.gameObject.SetActive(false);
		mapUIController.gameObject.SetActive(false);
		sunLight.gameObject.SetActive(true);
		moonLight.gameObject.SetActive(true);
		myLight.enabled = false;
		myCamera.enabled = false;

	}
	
	public void JumpToLocation (float x, float z) {
		translateCamera.TranslateToPosition(new Vector3(x, t_org.position.y, z));
	}
	
	public void JumpToPlayerLocation () {
		// The player found here is cached for DisableMap's ResumeAutoPilot message.
		player = GameObject.FindGameObjectWithTag("Player");
		if(player){
			// A type not listed leaves the current zoom unchanged.
			switch (Global.PlayerAircraftType) {
				case "bomber":
				case "carrier_fighter":
				case "land_fighter":
					setCameraOrthoZoomSize(10000 * autoZoomFactor);
					break;
				case "tank":
					setCameraOrthoZoomSize(1000 * autoZoomFactor);
					break;
				case "naval":
					setCameraOrthoZoomSize(7500 * autoZoomFactor);
					break;
			}
			JumpToLocation(player.transform.position.x, player.transform.position.z);
		}
		else{
			GameObject refBattleCenter = GameObject.FindGameObjectWithTag("BattleCenter");
			// Outside a room the zoom is left as it is. A room name containing both "tank" and
			// "naval" gets the tank zoom, and any other name gets 30000 × autoZoomFactor.
			if(PhotonNetwork.room != null){
				if(PhotonNetwork.room.name.ToLower().Contains("tank")){
					setCameraOrthoZoomSize(1000 * autoZoomFactor);
				}
				else if(PhotonNetwork.room.name.ToLower().Contains("naval")){
					setCameraOrthoZoomSize(7500 * autoZoomFactor);
				}
				else{
					setCameraOrthoZoomSize(30000 * autoZoomFactor);
				}
			}
			
			if(refBattleCenter){
				JumpToLocation(refBattleCenter.transform.position.x, refBattleCenter.transform.position.z);
			}
			else{
				JumpToLocation(0f, 0f);
			}
		
		}
	}
	
	public void setCameraOrthoZoomSize (float val) {
		pinchZoom.ZoomToOrthoSize(val);
	}

}
