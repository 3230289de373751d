/*
 * Turns the object 0.5 degrees about its local up axis each physics step.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
	private float rotateSpeed = 0.5f;

	void FixedUpdate()
	{
		transform.Rotate(Vector3.up, rotateSpeed);
	}
}
