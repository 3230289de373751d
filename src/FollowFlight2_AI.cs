using UnityEngine;

/// <summary>
/// Formation flying: steers the plane's autopilot to hold the slot tTarget (given by the
/// leader's FormationManager): bank toward it, its altitude, and the leader's speed corrected by
/// how far ahead or behind the slot is.
/// </summary>
public class FollowFlight2_AI : MonoBehaviour {

	public Transform tTarget;

	public float bankFactor = 200f;		// degrees of bank per unit of sideways direction
	public float speedFactor = 0.1f;		// m/s of extra speed per metre the slot is ahead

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
		if (tTarget == null || autopilot == null) {
			return;
		}
		if (tSeaLevel == null) {
			GameObject seaLevel = GameObject.FindGameObjectWithTag ("SeaLevel");
			if (seaLevel) {
				tSeaLevel = seaLevel.transform;
			}
		}

		Transform t = aircraft.transform;
		Vector3 local = t.InverseTransformPoint (tTarget.position);
		float dist = Mathf.Max (local.magnitude, 1f);
		autopilot.setBankAngle = -(local.x / dist) * bankFactor;
		autopilot.setASL = tTarget.position.y - (tSeaLevel ? tSeaLevel.position.y : 0f);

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
