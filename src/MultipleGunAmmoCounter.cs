/*
 * Scales tAmmoBar along one axis to the fraction of rounds left in multipleGunMan. It refreshes in
 * Start, on every Fire message, and two seconds after a ReLoad message.
 */
using UnityEngine;

public class MultipleGunAmmoCounter : MonoBehaviour {

	public MultipleGunShootManager multipleGunMan;
	public Transform tAmmoBar;
	public string scaleAxis = "Z";

	// Use this for initialization
	void Start () {
		SlowUpdate();
	}

	void ReLoad () {
		Invoke("SlowUpdate", 2f);
	}

	void Fire () {
		SlowUpdate();
	}
	
	void SlowUpdate () {
		if(tAmmoBar) {
			// The float casts avoid integer division. For example, 5 of 19 rounds gives about
			// 0.26.
			float r = (float)multipleGunMan.count / (float)multipleGunMan.fullLoad;
			// Any scaleAxis other than "X", "Y" or "Z" leaves the scale unchanged.
			switch(scaleAxis) {
			case "X" :
				tAmmoBar.localScale = new Vector3(r, 1f, 1f);
				break;
			case "Y" :
				tAmmoBar.localScale = new Vector3(1f, r, 1f);
				break;
			case "Z" :
				tAmmoBar.localScale = new Vector3(1f, 1f, r);
				break;
			}
		}
	}
	
}
