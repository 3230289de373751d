/*
 * Checks every five seconds and destroys this object once it has no children.
 */
using UnityEngine;

public class AutoDestroyWhenEmpty : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate", 5.0f, 5.0f);
	}
	
	void SlowUpdate () {
		if(transform.childCount == 0) {
			Destroy(this.gameObject);
		}
	}
}
