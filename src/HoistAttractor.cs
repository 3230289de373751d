/*
 * While a collider tagged "Hoist" stays in the trigger, a helper transform on the hook is aimed at
 * tTarget, and the hook's rigidbody is pushed that way with a constant force every frame.
 */
using UnityEngine;

public class HoistAttractor : MonoBehaviour {
	public Transform tTarget;
	public Transform tHook;
	Transform tLooker;

	public float force = 1000;

	// Use this for initialization
	void Start () {
		tLooker = new GameObject().transform;
	}

	void OnTriggerStay(Collider other) {
	   if (other.gameObject.tag=="Hoist") {
	   	   tHook = other.transform;
	   	   tLooker.parent = tHook;
	   	   tLooker.localPosition = Vector3.zero;
	   }
	}

	void OnTriggerExit(Collider other) {
		// Any collider leaving clears the hook, even one without the tag.
		tHook = null;
	}

	// Update is called once per frame
	void Update () {
	    if (tHook && tTarget) {
	    	tLooker.LookAt(tTarget.position);
	    	tHook.GetComponent<Rigidbody>().AddForce(tLooker.forward * force);
	    }
	}
}
