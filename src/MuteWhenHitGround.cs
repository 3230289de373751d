/*
 * Mutes this object's AudioSource when the first contact of a collision is with a collider on
 * layer 8.
 */
using UnityEngine;

public class MuteWhenHitGround : MonoBehaviour {

	void OnCollisionEnter (Collision collision) {
		
		ContactPoint contact = collision.contacts[0];
		
		if (contact.otherCollider.gameObject.layer == 8){	//structure layer
			GetComponent<AudioSource>().mute = true;
		}
	
	}
}
