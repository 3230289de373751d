using UnityEngine;

public class SimCarrierMovement : MonoBehaviour {

		Transform t;
	// Use this for initialization
	void Start () {
		t = transform;
	}
	
	void FixedUpdate () {
		// The force is applied in world space along -forward, so its direction
		// is simply backward.
		t.GetComponent<Rigidbody>().AddForce(-t.forward*500000);
	}
}
