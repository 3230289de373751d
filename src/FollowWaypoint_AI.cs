using UnityEngine;

/// <summary>
/// Route flying: steers the plane's autopilot toward wayPoint: bank toward it, its altitude, and
/// its speed (or a cruise speed from the altitude when it gives none). ActionManager_AI moves
/// wayPoint on when the plane passes through the waypoint's trigger.
/// </summary>
public class FollowWaypoint_AI : MonoBehaviour {

	public WayPoint_AI wayPoint;

	public float bankFactor = 200f;		// degrees of bank per unit of sideways direction
	public float WP_speed_alt_ratio = 0.035f;

	public float maxBankAngle = 70f;

	private SimAircraft aircraft;
	private SimPlaneAutoPilot autopilot;
	private Transform tSeaLevel;

	void OnEnable () {
		FindParts ();
		if (autopilot == null) {
			return;
		}
		autopilot.enable_AutoThrottle = true;
		autopilot.enableElevatorControl = true;
		autopilot.enableAileronControl = true;
		autopilot.headingLCK = false;
		// An attack leaves the bank limit open (360); route flying limits it again.
		autopilot.maxBankAngle = maxBankAngle;
		if (!autopilot.activate_auto_pilot) {
			autopilot.SendMessage ("StartAutoPilot", SendMessageOptions.DontRequireReceiver);
		}
	}

	void FindParts () {
		if (aircraft) {
			return;
		}
		Transform p = transform.parent;
		while (p != null) {
			ActionManager_AI am = p.GetComponent<ActionManager_AI> ();
			if (am) {
				aircraft = am.aircraft;
				break;
			}
			p = p.parent;
		}
		if (aircraft) {
			autopilot = aircraft.GetComponent<SimPlaneAutoPilot> ();
		}
	}

	void Update () {
		if (wayPoint == null || autopilot == null) {
			return;
		}
		if (tSeaLevel == null) {
			GameObject seaLevel = GameObject.FindGameObjectWithTag ("SeaLevel");
			if (seaLevel) {
				tSeaLevel = seaLevel.transform;
			}
		}

		Transform t = aircraft.transform;
		Vector3 local = t.InverseTransformPoint (wayPoint.transform.position);
		float dist = Mathf.Max (local.magnitude, 1f);
		// A waypoint behind gives a full-bank turn toward its side.
		float side = local.z < 0 ? Mathf.Sign (local.x) : local.x / dist;
		autopilot.setBankAngle = -side * bankFactor;
		autopilot.setASL = wayPoint.transform.position.y - (tSeaLevel ? tSeaLevel.position.y : 0f);

		if (wayPoint.targetSpeed > 0) {
			autopilot.setAirSpeed = wayPoint.targetSpeed;
		} else {
			autopilot.setAirSpeed = Mathf.Max (WP_speed_alt_ratio * autopilot.setASL, aircraft.stallSpeed * 2f);
		}
	}
}
