/*
 * Pushes the object along its local Z in proportion to negative pitch, using its starting local
 * position as the fixed base.
 */
using UnityEngine;

public class CameraMoveAtHighPitchTurret : MonoBehaviour
{
	public float moveSenseFactor = -0.2f;
	public float distance;
	Transform t;
	Vector3 localPos;

	void Start ()
	{
		localPos = transform.localPosition;
		t = transform;
	}

	void Update ()
	{
		distance = t.eulerAngles.x;
		// Wraps the 0–360 angle to a signed one, so 350 becomes -10, which gives a Z offset of +2
		// with the default factor.
		if (distance > 180f) {
			distance = distance - 360f;
		}

		if (distance > 0f) {
			distance = 0f;
		}


		t.localPosition = new Vector3 (localPos.x, localPos.y, localPos.z + distance * moveSenseFactor);
	}
}
