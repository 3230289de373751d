/*
 * Waits 5 s after start, then sends fireRate to SetFireRateFactor on this object and its children.
 */
using UnityEngine;

public class GunTurretAISetFireRate : MonoBehaviour {

	public float fireRate = 0.25f;

	void Start(){
		Invoke("SlowStart",5.0f);
	}
	
	void SlowStart(){
		BroadcastMessage("SetFireRateFactor",fireRate);
	}

}
