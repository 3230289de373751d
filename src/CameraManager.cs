/*
 * Keeps one camera view active at a time. ActiveCamera enables the controller at an index,
 * disables the others and the cinematic view, and sets the shadow distance from the array for the
 * current quality level. TouchTap cycles the shared index through the views, or resets zoom and
 * pan on the player and the tagged camera pivots. The view number indexes each shadow array, and
 * the cinematic view always uses entry 2.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour{
	public int[] shadowDistance_simple;
	public int[] shadowDistance_good;
	public int[] shadowDistance_beautiful;
	public int[] shadowDistance_fantastic;
	
	public CameraController[]	cameraControllers;
	public CameraController		cineviewController;
	
	/// <summary>
	/// Current view number. It is set to -1 after the cinematic view is entered in the outside-view
	/// cycle, so the next tap's increment returns to 0.
	/// </summary>
	public int index = 0;
	
	public HUDHightLightScript	hudBlackDot;
	
	private GameObject		player;
	
	void Start(){
		player = GameObject.FindGameObjectWithTag("Player");
		ActiveCamera(index);
	}
	
	void TouchTap(string source){
		player = GameObject.FindGameObjectWithTag("Player");
		GameObject cameraMount = null;
		GameObject cameraMount1 = null;
		GameObject cameraMount2 = null;
		
		cameraMount = GameObject.FindGameObjectWithTag("CamPivot1");
		cameraMount1 = GameObject.FindGameObjectWithTag("CamPivot2");
		cameraMount2 = GameObject.FindGameObjectWithTag("CamPivot3");
		
		switch(source){
			case "tapView":
				// Cycles 0, 1, 2, 0. With outside views off, views 1 and 2 both use the cinematic
				// controller, which gets the index as its mode. Otherwise 0 and 1 are regular
				// cameras and 2 is cinematic.
				index++;
				if(index > 2) index = 0;
				if(GlobalNetwork.isNoOutsideView){
					if(index == 0){
							ActiveCamera(0);
							hudBlackDot.gameObject.SetActive(true);
					}
					
					else{
						ActiveShadow(2);
						DisableAllCamera(-1);
						cineviewController.BroadcastMessage("EnableCamera");
						cineviewController.SendMessageUpwards("ExecuteMode", index);	

						hudBlackDot.gameObject.SetActive(false);
					}
				}
				
				else{
					if(index == 0) ActiveCamera(0);
					else if(index == 1) ActiveCamera(1);
					else if(index == 2){
						ActiveShadow(2);
						DisableAllCamera(-1);
						cineviewController.BroadcastMessage("EnableCamera");
						cineviewController.SendMessageUpwards("ExecuteMode", 2);	
						// With -1 here, the next tap increments to 0 and returns to the first
						// camera.
						index = -1;
					}
				}
				break;
			case "tapZoomPan":
				if(player) player.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
				if(cameraMount) cameraMount.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
				if(cameraMount1) cameraMount1.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
				if(cameraMount2) cameraMount2.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
				ResetViewAllCamera();	
				break;
		}
	}
	
	private void ActiveShadow(int i){
		// Only quality levels 2 to 5 change the shadow distance, and other levels keep the current
		// value. For example, level 3 with view 1 uses shadowDistance_good[1].
		switch(QualitySettings.GetQualityLevel()){
			case 2:
				QualitySettings.shadowDistance = shadowDistance_simple[i];
				break;
			case 3:
				QualitySettings.shadowDistance = shadowDistance_good[i];
				break;	
			case 4:
				QualitySettings.shadowDistance = shadowDistance_beautiful[i];
				break;	
			case 5:
				QualitySettings.shadowDistance = shadowDistance_fantastic[i];
				break;	
		}
	}
	
	
	public void ActiveCamera(int i){
		// An index past the controller array is ignored, so the current view and index stay
		// unchanged.
		if(i >= cameraControllers.Length) return;
		
		//update shadow drawing distance
		ActiveShadow(i);
		
		if(player) player.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
		ResetViewAllCamera();
		DisableAllCamera(i);
		if(cameraControllers[i])cameraControllers[i].BroadcastMessage("EnableCamera");
		index = i;
	}
	
	public void DisableAllCamera(int cameraIDExcept){
		for(int i=0; i<cameraControllers.Length; i++){
			if(cameraControllers[i] != null){
				if(i != cameraIDExcept){
					cameraControllers[i].BroadcastMessage("DisableCamera");
				}
			}
		}
		
		// Passing -1 disables every regular camera but leaves the cinematic controller running,
		// which the tapView branches rely on before they enable it.
		if(cineviewController != null){
			if(cameraIDExcept != -1) cineviewController.BroadcastMessage("DisableCamera");
		}
		
	}
	
	public void MuteAllCamera(bool setting){
		// This pauses or resumes all audio globally, not per camera.
		AudioListener.pause = setting;
	}
	
	public void ResetViewAllCamera(){
		foreach(CameraController camera in cameraControllers){
			if(camera) camera.BroadcastMessage("ResetZoom", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ShakeCameraInOneSecond(float val){
		foreach(CameraController camera in cameraControllers){
			if(camera) camera.BroadcastMessage("ShakeCameraInOneSecond", val);
		}
	}
}
