using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]

public class SmoothFollowCSharp : MonoBehaviour {

	public bool useTargetParent;
	public Transform target;
	public string targetTag;
	public Transform lookAtTarget;
	public string lookAtTargetTag;
	
	private GameObject go;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void FixedUpdate() {

		// A missing reference is searched for and the step returns, so positioning starts only
		// after both are found.
		if (!target)
		{
			go = GameObject.FindGameObjectWithTag(targetTag);
			if (go)
			{
				// With useTargetParent set, the tagged object's parent is followed.
				if (useTargetParent) target = go.transform.parent;
				else target = go.transform;
			}
			return;
		}

		if (!lookAtTarget)
		{
			go = GameObject.FindGameObjectWithTag(lookAtTargetTag);
			if (go) lookAtTarget = go.transform;
			return;
		}

		// Calculate the current rotation angles
		var wantedRotationAngle = target.eulerAngles.y;
		// Only yaw and height are damped. Pitch and roll of the target are ignored.
		var wantedHeight = target.position.y + height;
		
		// Lerp fraction is damping × deltaTime. With a 0.02 s step and rotationDamping 3, 6% of
		// the gap closes per step.
		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Places the camera distance units behind the target along the damped yaw.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// Always look at the target
		transform.LookAt (lookAtTarget);
	}
}
