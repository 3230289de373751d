using UnityEngine;

/// <summary>
/// Route flying: steers the plane's autopilot toward wayPoint: bank toward it, its altitude, and
/// its speed (or a cruise speed from the altitude when it gives none). ActionManager_AI moves
/// wayPoint on when the plane passes through the waypoint's trigger.
/// </summary>
public class FollowWaypoint_AI : FollowAutopilot_AI {

	public WayPoint_AI wayPoint;

	public float WP_speed_alt_ratio = 0.035f;

	void Update () {
		if (wayPoint == null || autopilot == null) {
			return;
		}

		Transform t = aircraft.transform;
		Vector3 local = t.InverseTransformPoint (wayPoint.transform.position);
		float dist = Mathf.Max (local.magnitude, 1f);
		// A waypoint behind gives a full-bank turn toward its side.
		float side = local.z < 0 ? Mathf.Sign (local.x) : local.x / dist;
		autopilot.setBankAngle = -side * bankFactor;
		autopilot.setASL = wayPoint.transform.position.y - SeaLevelY ();

		if (wayPoint.targetSpeed > 0) {
			autopilot.setAirSpeed = wayPoint.targetSpeed;
		} else {
			autopilot.setAirSpeed = Mathf.Max (WP_speed_alt_ratio * autopilot.setASL, aircraft.stallSpeed * 2f);
		}
	}
}
