/*
 * Turns the diamond root about its local Z axis by 18 degrees on each repeating call, wrapping at
 * 360.
 */
using UnityEngine;

public class RectileSpinner : MonoBehaviour {
	public Transform tDiamondRoot;
	float angle = 0;
	void Start () {
		InvokeRepeating("FastUpdate", 0.01f, 0.001f);
	}

	void FastUpdate () {
		angle += 18;
		if (angle == 360) {
			angle = 0;
		}
		tDiamondRoot.localEulerAngles = new Vector3 (0, 0, angle);
	}
}
