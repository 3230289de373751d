/*
 * Reads G load from how far a physics weight sits below its parent's origin. The reading is
 * smoothed, clamped to minG..maxG and published in GlobalGameSession.gLoad; it also turns an
 * optional needle and shakes the camera above 1 g. PilotEjected or Explode stops this and keeps
 * the published value at 0.
 */
using UnityEngine;

public class Gmeter : MonoBehaviour {

	public Transform tweight;
	public float GLoad;
	public Transform tNeedle;
	public bool isReverse;
	public bool act = true;
	public string pivot = "Z";
	public float maxAngle = 228.855f;
	public float maxG = 5.0f;
	public float minG = -2.0f;
	float angle;
	public float g;
	void Awake(){
	tweight.gameObject.SetActive(false);
	// The weight stays hidden for the first five seconds, then returns with a mass of 0.75.
	Invoke("EnableWeight",5.0f);
	}
	void EnableWeight(){
	tweight.gameObject.SetActive(true);
	tweight.GetComponent<Rigidbody>().mass = 0.75f;
	}
	void PilotEjected(){
	act = false;
	}
	// Update is called once per frame
	void Update () {
		
		if(!act){
		GlobalGameSession.gLoad = 0;
		return;
		}
		
	GLoad = -tweight.localPosition.y;
	g = Mathf.Lerp(g,GLoad,Time.deltaTime);
	g = Mathf.Min(g,maxG);
	g = Mathf.Max(g,minG);
	GlobalGameSession.gLoad = g;
	if(tNeedle){
	// For example, g 2.5 with maxG 5 and maxAngle 228.855 gives about 114.4 degrees.
	angle = g / maxG * maxAngle;
	if(isReverse)angle = -angle;
	switch(pivot){
	case "Z":
	tNeedle.localEulerAngles = new Vector3(0.0f,0.0f,angle);
	break;
	case "Y":
	tNeedle.localEulerAngles = new Vector3(0.0f,angle,0.0f);
	break;
	case "X":
	tNeedle.localEulerAngles = new Vector3(angle,0.0f,0.0f);
	break;
	}
	}
	// The shake strength grows with g, e.g. g 3 sends 0.0006.
	if(g>1.0 && act)Camera.main.BroadcastMessage ("ShakeCameraInOneSecond", Mathf.Abs(g)*0.0002f, SendMessageOptions.DontRequireReceiver);
	 
	}
	
	void Explode(){
	act = false;
	}
}
