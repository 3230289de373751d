using UnityEngine;

public class SimCarrierMovement : MonoBehaviour {

		Transform t;
	// Use this for initialization
	void Start () {
		t = transform;
	}
	
	void FixedUpdate () {
		// The force is relative, and -forward is turned again into local space, so its direction
		// is not simply backward.
		t.GetComponent<Rigidbody>().AddRelativeForce(-t.forward*500000);
	}
}
