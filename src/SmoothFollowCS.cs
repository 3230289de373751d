/*
 * Keeps this transform at the target's position plus an offset equal to the target's movement
 * since the previous step. It steps in FixedUpdate, or in Update when hardMountMode is set.
 * Without a target it searches by tag and skips that step; distance, height and the damping values
 * are only stored here.
 */
using UnityEngine;

public class SmoothFollowCS : MonoBehaviour {

	public Transform target;
	public string targetTag = "PlayerAircraft";
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public bool enableLookAtTarget = true;
	public bool isFollowing = true;
	public bool hardMountMode;
	
	private Transform t;
	private bool first_time = true;
	private Vector3 prePos;
	private Vector3 offset;

	void Start() {
		t = transform;
	}


	void FixedUpdate() {

		if (!hardMountMode) followTarget();
	}

	void Update() {
		if (hardMountMode) followTarget();
	}
	
	void followTarget()
	{
		if (target == null)
		{
			// If target is not selected, then try to find the player's aircraft.
			if (targetTag != null && targetTag != string.Empty)
			{
				GameObject go = GameObject.FindWithTag(targetTag);
				if (go) target = go.transform;
			}
			else
			{
				first_time = true;
			}
			return;
		}

		if (!isFollowing) return;
		
		Vector3 currentVelocity = target.position-prePos;
		// On the first step prePos is not valid yet, so the offset starts at zero.
		if (first_time)
		{
			first_time = false;
			currentVelocity = Vector3.zero;
		}

		// A jump of 200 units or more in one step keeps the previous offset instead of following
		// the jump.
		if (currentVelocity.magnitude<200)
		{
			offset = currentVelocity;
		}
		
		t.position = target.position+offset;
		prePos = target.position;
	}

	void SetFollowHeight(float h)
	{
		height = h;
	}

	void SetFollowDistance(float d)
	{
		distance = d;
	}
}
