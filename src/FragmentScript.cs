/*
 * Two seconds after Start, spawns every CameraPivot_prefabs entry at this object's pose. When a
 * contact touches layer 4, Unity's built-in Water layer, it spawns waterSplash there and destroys
 * itself.
 */
using UnityEngine;

public class FragmentScript : MonoBehaviour {
	public GameObject[] CameraPivot_prefabs;
	public GameObject waterSplash;

	// Use this for initialization
	void Start () {
		Invoke("SlowStart", 2.0f);
	}
	
	void SlowStart(){
		foreach(GameObject tBPivot in CameraPivot_prefabs){
			Instantiate(tBPivot, transform.position, transform.rotation);
		}
	}
	
	
	void OnCollisionEnter(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			if(contact.otherCollider.gameObject.layer==4){
				if(waterSplash){
					GameObject sfx =  Instantiate(waterSplash, contact.point, Quaternion.identity) as GameObject;
			
				}
				Destroy(gameObject);
				// Stops after the first water contact, so only one splash is spawned per
				// collision.
				break;
			}
		}
	}
}
