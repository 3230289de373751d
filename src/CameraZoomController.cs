/*
 * Holds a static FOV shared by all cameras. Each frame it clamps the value to 20..90 and copies it
 * to its own camera and the optional child cameras. ResetZoom restores the default.
 */
using UnityEngine;

public class CameraZoomController : MonoBehaviour{
	public static float defaultFOV = 60;
	public static float maxFOV = 90;
	public static float minFOV = 20;
	public static float currentFOV;
	
	public  Camera    	childCamera;
	public  Camera    	childCamera1;
	
	public bool allowResetZoom = true;
	
	void Start (){						
		// A stored 0.6 becomes 60 degrees.
		defaultFOV = GlobalGraphics.fieldOfView * 100;
		currentFOV = defaultFOV;
	}
	
	void Update(){
		//make sure of the range
		currentFOV = Mathf.Clamp(currentFOV, minFOV, maxFOV);
		
		GetComponent<Camera>().fieldOfView= currentFOV;
		
		if(childCamera){
			childCamera.fieldOfView = currentFOV;
		}
		
		if(childCamera1){
			childCamera1.fieldOfView = currentFOV;
		}
		
	}
	
	void ResetZoom(){
		if(allowResetZoom) currentFOV = defaultFOV;
	}
}
