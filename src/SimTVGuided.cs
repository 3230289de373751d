/*
 * Steers a fired weapon toward a point picked by a targeting pod. Fire marks the weapon as
 * launched, and the first SetTGPTarget after that is kept. FixedUpdate turns the weapon toward the
 * point and realigns its velocity. When destroyed, the weapon hands the camera back to the pod and
 * removes the marker.
 */
using UnityEngine;

public class SimTVGuided : MonoBehaviour {

	public Camera guideCamera;
	public GameObject goTGP;
	public Transform tTarget;
	public float minSpeed = 50;
	public Transform t;
	public bool isFired;
	Transform tLooker;
	float manuFactor = 4;

	// Use this for initialization
	void Start () {
		t = transform;
		tLooker =  new GameObject().transform; 
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
	}

	void ActivateGuide(){
		if(guideCamera)guideCamera.enabled = true;
	}

	void DeActivateGuide(){
		if(guideCamera)guideCamera.enabled = false;
	}

	void OnDestroy () {
		if(goTGP)goTGP.BroadcastMessage("ActivateCamera",SendMessageOptions.DontRequireReceiver);
		if(tTarget){
			Destroy(tTarget.gameObject);
		}
	}

	void SetTGPController (GameObject tgp) {
		goTGP = tgp;
	}

	void SetTGPTarget (Transform target){
		// Targets sent before Fire are dropped, and once one is set, later ones are ignored.
		if(isFired&&tTarget==null)tTarget = target;
	}

	void FixedUpdate () {
		if(tTarget!=null){
			// Below minSpeed no steering is done.
			if(GetComponent<Rigidbody>().velocity.magnitude>minSpeed){
				tLooker.LookAt(tTarget);
				// With a 0.02 s fixed step, each angle closes 8% of its gap per step.
				float xAng = Mathf.LerpAngle(t.eulerAngles.x,tLooker.eulerAngles.x,Time.deltaTime*manuFactor);
				float yAng = Mathf.LerpAngle(t.eulerAngles.y,tLooker.eulerAngles.y,Time.deltaTime*manuFactor);
				float zAng = Mathf.LerpAngle(t.eulerAngles.z,tLooker.eulerAngles.z,Time.deltaTime*manuFactor);
				t.eulerAngles = new Vector3(xAng,yAng,zAng);
				// Velocity is turned to the new heading with its speed unchanged.
				GetComponent<Rigidbody>().velocity = t.forward*GetComponent<Rigidbody>().velocity.magnitude;
			}
		}
	}

	void Fire(){
		isFired = true;
	}
}
