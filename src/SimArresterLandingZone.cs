/*
 * Trigger that tracks one aircraft and broadcasts AircraftEnter and AircraftExit, with its
 * transform, to every receiver. A Player-tagged collider always takes over; an Aircraft-tagged one
 * does only when nothing is tracked.
 */
using UnityEngine;

public class SimArresterLandingZone : MonoBehaviour {
	public Transform tTarget;
	public GameObject[] eventMsgReceivers;
	
	void OnTriggerEnter(Collider other) {
		
		if ( other.tag=="Player" || ( other.tag=="Aircraft" && tTarget==null)  ){
			tTarget = other.transform;
			foreach(GameObject rec in eventMsgReceivers){
				rec.BroadcastMessage("AircraftEnter", tTarget, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		// Exit is matched by name rather than by reference, so another object with the same name
		// also ends tracking.
		if(tTarget!=null && other.name==tTarget.name){
			foreach(GameObject rec in eventMsgReceivers){
				rec.BroadcastMessage("AircraftExit", tTarget, SendMessageOptions.DontRequireReceiver);
			}
			tTarget = null;
		}
		
	}
}
