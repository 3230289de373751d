/*
 * Shows this object's renderer only when the camera sees it nearly edge-on relative to its up
 * axis, fading alpha in with the angle. A child helper transform at the object's position is aimed
 * at it from the camera each frame to measure that angle.
 */
using UnityEngine;

public class PropAngleEffect_vectorUp : MonoBehaviour {

	public Renderer spinPropRenderer;		//to spin or prop renderer

	private Transform t, tCam;
	private float angle, trans;
	private Color orgColor;

	void Start () {
		t = transform;
		tCam = new GameObject().transform;
		tCam.parent = t;
		tCam.localPosition = Vector3.zero;

		orgColor = GetComponent<Renderer>().material.GetColor("_Color");

		if (GlobalGraphics.simplifyGraphic == 1 || GlobalGraphics.isLowMemoryDevice) {
			// Simplified or low-memory mode removes the whole object after the helper is made.
			Destroy(gameObject);
		}
	}
	
	void Update () {
		if (!spinPropRenderer.enabled) {
			GetComponent<Renderer>().enabled = false;
			Destroy(GetComponent<PropAngleEffect_vectorUp>());
			return;
		}

		if (!spinPropRenderer.isVisible) return;

		tCam.position = Camera.main.transform.position;
		tCam.LookAt(t);

		// calculate the angle
		angle = Vector3.Angle(t.up, tCam.forward);
		if (angle > 90) {
			angle = 180 - angle;
		}

		// The folded angle is 0–90, so 84° gives 0 and 87.5° gives 0.5, which becomes alpha 0.1
		// after the 0.2 scale; at 90° the most is about 0.86.
		trans = Mathf.Max(angle - 84, 0) / 7;

		if (trans <= 0)
			GetComponent<Renderer>().enabled = false;
		else GetComponent<Renderer>().enabled = true;

		GetComponent<Renderer>().material.SetColor("_Color", new Color(orgColor.r, orgColor.g, orgColor.b, trans * 0.2f));
	}
}
