/*
 * Enables its collider ten seconds after Start. After that, it destroys whatever enters the
 * trigger: through PhotonNetwork when the object has a PhotonView, locally otherwise.
 */
using UnityEngine;

public class CatcherCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		Invoke("SlowStart", 10.0f);
		
	}
	
	void SlowStart(){
		GetComponent<Collider>().enabled = true;
	}
	
	void OnTriggerEnter(Collider other) {
		
		PhotonView targetPv = other.gameObject.GetComponent<PhotonView>();
		if(targetPv){
			PhotonNetwork.Destroy(other.gameObject);
		}else{
			Destroy(other.gameObject);
		}
	}
}
