/*
 * Starts inactive; each enable turns its camera off in simplified graphics mode.
 */
using UnityEngine;

public class RearViewMirrorController : MonoBehaviour {
	void Awake() {
		gameObject.SetActive(false);
	}

	void OnEnable() {
		if (GlobalGraphics.simplifyGraphic == 1)
			GetComponent<Camera>().enabled = false;
		else
			GetComponent<Camera>().enabled = true;
	}
}
