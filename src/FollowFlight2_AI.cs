using UnityEngine;

/// <summary>
/// Formation flying: steers the plane's autopilot to hold the slot tTarget (given by the
/// leader's FormationManager): bank toward it, its altitude, and the leader's speed corrected by
/// how far ahead or behind the slot is.
/// </summary>
public class FollowFlight2_AI : FollowAutopilot_AI {

	public Transform tTarget;

	public float speedFactor = 0.1f;		// m/s of extra speed per metre the slot is ahead

	void Update () {
		if (tTarget == null || autopilot == null) {
			return;
		}

		Transform t = aircraft.transform;
		Vector3 local = t.InverseTransformPoint (tTarget.position);
		float dist = Mathf.Max (local.magnitude, 1f);
		autopilot.setBankAngle = -(local.x / dist) * bankFactor;
		autopilot.setASL = tTarget.position.y - SeaLevelY ();

		// The leader's speed, from the first rigidbody above the slot.
		float leaderSpeed = aircraft.fwdAirspeed;
		Transform p = tTarget;
		while (p != null) {
			Rigidbody rig = p.GetComponent<Rigidbody> ();
			if (rig) {
				leaderSpeed = rig.velocity.magnitude;
				break;
			}
			p = p.parent;
		}
		autopilot.setAirSpeed = Mathf.Max (leaderSpeed + local.z * speedFactor, aircraft.stallSpeed);
	}
}
