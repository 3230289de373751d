using UnityEngine;

/// <summary>
/// Pans the top-down map camera: a one-finger drag moves it over the ground (x and z) by
/// translateSpeed world units per screen height dragged, so the ground follows the finger when
/// translateSpeed is twice the orthographic size. TranslateToPosition centres it on a point.
/// </summary>
public class TranslateCamera : MonoBehaviour {

	public Transform target;
	public float translateSpeed = 1000f;

	void Awake () {
		if (target == null) {
			target = transform;
		}
	}

	public void TranslateToPosition (Vector3 pos) {
		target.position = pos;
	}

	void Update () {
		if (Input.touchCount != 1) {
			return;
		}
		Vector2 delta = Input.GetTouch (0).deltaPosition;
		target.position -= new Vector3 (delta.x, 0f, delta.y) * (translateSpeed / Screen.height);
	}
}
