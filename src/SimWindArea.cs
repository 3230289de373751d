/*
 * A trigger volume that sends the Player a 12-unit wind along its forward axis on entry and zero
 * wind on exit.
 */
using UnityEngine;

public class SimWindArea : MonoBehaviour {
 	
 	public Vector3 vWind;

	private Transform t;


private void Start () {
		t = transform;
	}


void OnTriggerEnter (Collider other) {
		// The wind is recomputed on each entry, so rotating the area affects later entries.
		vWind = t.forward.normalized * 12.0f;
		if (other.tag == "Player") {
			other.BroadcastMessage("SetWind", vWind, SendMessageOptions.DontRequireReceiver);
		}
	}
 
 	void OnTriggerExit (Collider other) {
		if (other.tag == "Player") {
			other.BroadcastMessage("SetWind", Vector3.zero, SendMessageOptions.DontRequireReceiver);
		}
	}
}
