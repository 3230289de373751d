using UnityEngine;

/// <summary>
/// Moves the UI camera to one of its preset positions, easing position and rotation there.
/// </summary>
public class CameraMover : MonoBehaviour {

	public Transform[] positions;
	public int currentPos;
	public float moveSpeed = 2f;

	private Transform t;

	void Start () {
		t = transform;
	}

	public void SetCurrentPos (int index) {
		if (index >= 0 && index < positions.Length) {
			currentPos = index;
		}
	}

	void Update () {
		if (positions == null || currentPos >= positions.Length || positions [currentPos] == null) {
			return;
		}
		Transform target = positions [currentPos];
		t.position = Vector3.Lerp (t.position, target.position, Time.deltaTime * moveSpeed);
		t.rotation = Quaternion.Slerp (t.rotation, target.rotation, Time.deltaTime * moveSpeed);
	}
}
