using UnityEngine;

/// <summary>
/// Zooms an orthographic (map) camera: two fingers pinching apart zoom in, together zoom out, in
/// proportion to the change of their distance.
/// </summary>
public class PinchZoom : MonoBehaviour {

	public Camera cam;

	// Awake, so the camera is known when the map turns this on and zooms in the same frame.
	void Awake () {
		if (cam == null) {
			cam = GetComponent<Camera> ();
		}
		if (cam == null) {
			cam = GetComponentInChildren<Camera> ();
		}
	}

	public void ZoomToOrthoSize (float size) {
		cam.orthographicSize = size;
	}

	void Update () {
		if (cam == null || !cam.enabled || Input.touchCount != 2) {
			return;
		}
		Touch touchZero = Input.GetTouch (0);
		Touch touchOne = Input.GetTouch (1);
		float dist = (touchZero.position - touchOne.position).magnitude;
		float prevDist = ((touchZero.position - touchZero.deltaPosition) - (touchOne.position - touchOne.deltaPosition)).magnitude;
		if (dist > 0f && prevDist > 0f) {
			cam.orthographicSize = cam.orthographicSize * prevDist / dist;
		}
	}
}
