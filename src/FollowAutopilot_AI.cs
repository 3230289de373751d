using UnityEngine;

/// <summary>
/// The part that route flying (FollowWaypoint_AI) and formation flying (FollowFlight2_AI) share:
/// when switched on it finds the plane's autopilot (through the ActionManager_AI above) and hands
/// it throttle, pitch and roll, starting it if it is off; SeaLevelY gives the sea level the
/// autopilot's altitudes are counted from.
/// </summary>
public abstract class FollowAutopilot_AI : MonoBehaviour {

	public float bankFactor = 200f;		// degrees of bank per unit of sideways direction
	public float maxBankAngle = 70f;

	protected SimAircraft aircraft;
	protected SimPlaneAutoPilot autopilot;
	private Transform tSeaLevel;

	protected void OnEnable () {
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

	protected float SeaLevelY () {
		if (tSeaLevel == null) {
			GameObject seaLevel = GameObject.FindGameObjectWithTag ("SeaLevel");
			if (seaLevel) {
				tSeaLevel = seaLevel.transform;
			}
		}
		return tSeaLevel ? tSeaLevel.position.y : 0f;
	}
}
