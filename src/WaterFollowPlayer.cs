/*
 * After all Update calls, each frame, moves this object under the main camera's X and Z, at the
 * sea level height plus fixedAltitude, so it follows the view.
 */
using UnityEngine;

public class WaterFollowPlayer : MonoBehaviour {

	public GameObject		player;
	public float 	fixedAltitude;
	private Transform 	t;
	public Transform seaLevel;
	public float distanceThreshold = 200f;

	void Start () {
		t = transform;
	}

	// Update is called once per frame
	void LateUpdate () {
		if (seaLevel == null)
		{
			// The SeaLevel-tagged object is looked up only while the reference is unset.
			seaLevel = GameObject.FindGameObjectWithTag ("SeaLevel").transform;
		}
		// player is replaced every frame by the main camera's object, so any inspector value is
		// overwritten.
		player = Camera.main != null ? Camera.main.gameObject : null;
		if (player != null) {
			t.position = new Vector3 (player.transform.position.x, seaLevel.position.y + fixedAltitude, player.transform.position.z);
		}

	}
}
