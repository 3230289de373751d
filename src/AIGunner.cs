using System.Collections;
using UnityEngine;

/// <summary>
/// An AI gunner on a turret or door gun: picks the nearest enemy from its radar (or from the list a
/// GunGroupManager hands over), swings tGun toward the lead point within its limits and pulls the
/// trigger of its gun group while the target is in range and in front of the barrel. Switched off
/// (enabled = false) while the player mans the gun.
/// </summary>
public class AIGunner : MonoBehaviour {

	public Transform tGun;
	public Transform myTarget;
	public SimRadar simRadar;
	public GameObject gunGroup;

	public float fireRange = 1000f;
	public float fireAngle = 5f;
	public float turnSpeed = 2f;
	public float targetCheckPeriod = 1f;

	public float minYaw = -180f;
	public float maxYaw = 180f;
	public float minPitch = -80f;			// Unity's pitch: negative raises the gun
	public float maxPitch = 10f;

	public bool isAI;

	private ArrayList givenTargets;
	private SimDamagablePart myDamagable;
	private Transform tLooker;
	private float gunYaw;
	private float gunPitch;
	private float nextTargetCheck;

	void SetAIAircraft () {
		isAI = true;
	}

	void SetObserverMode () {
		// Remote copies only show the gun; the owner's gunner does the shooting.
		enabled = false;
	}

	void SetTargetList (ArrayList targets) {
		givenTargets = targets;
	}

	void ClearAllTargets () {
		if (givenTargets != null) {
			givenTargets.Clear ();
		}
		myTarget = null;
	}

	void Start () {
		Transform p = transform;
		while (p != null && myDamagable == null) {
			myDamagable = p.GetComponent<SimDamagablePart> ();
			p = p.parent;
		}
		tLooker = new GameObject ().transform;
		tLooker.name = "AIGunner_tLooker";
		tLooker.parent = tGun.parent;
		tLooker.localPosition = tGun.localPosition;
		tLooker.localEulerAngles = Vector3.zero;
	}

	void OnEnable () {
		// The barrel may have been turned by the player (or reset) while this gunner was off.
		gunYaw = Wrap (tGun.localEulerAngles.y);
		gunPitch = Wrap (tGun.localEulerAngles.x);
	}

	void Update () {
		// AI units are run on the master client only.
		if (isAI && !PhotonNetwork.isMasterClient) {
			return;
		}

		if (Time.time >= nextTargetCheck) {
			nextTargetCheck = Time.time + targetCheckPeriod;
			if (!IsValidTarget (myTarget) || Vector3.Distance (tGun.position, myTarget.position) > fireRange * 2f) {
				myTarget = PickTarget ();
			}
		}

		if (myTarget == null || !IsValidTarget (myTarget)) {
			myTarget = null;
			return;
		}

		float dist = Vector3.Distance (tGun.position, myTarget.position);
		Vector3 aim = myTarget.position;
		Rigidbody rig = myTarget.GetComponent<Rigidbody> ();
		if (rig) {
			// Leads the target by the bullet's flight time.
			aim += rig.velocity * (dist / Global.bulletVelocity);
		}
		tLooker.LookAt (aim);

		float yaw = Wrap (tLooker.localEulerAngles.y);
		float pitch = Wrap (tLooker.localEulerAngles.x);
		bool inLimits = yaw >= minYaw && yaw <= maxYaw && pitch >= minPitch && pitch <= maxPitch;
		yaw = Mathf.Clamp (yaw, minYaw, maxYaw);
		pitch = Mathf.Clamp (pitch, minPitch, maxPitch);

		gunYaw = Mathf.LerpAngle (gunYaw, yaw, Time.deltaTime * turnSpeed);
		gunPitch = Mathf.LerpAngle (gunPitch, pitch, Time.deltaTime * turnSpeed);
		tGun.localEulerAngles = new Vector3 (gunPitch, gunYaw, 0f);

		if (inLimits && dist <= fireRange && Vector3.Angle (tGun.forward, aim - tGun.position) <= fireAngle) {
			if (gunGroup) {
				gunGroup.BroadcastMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
			} else {
				tGun.BroadcastMessage ("Trigger", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	Transform PickTarget () {
		ArrayList list = givenTargets;
		if (simRadar) {
			list = simRadar.targetList;
		}
		if (list == null) {
			return null;
		}
		return GNDRadarDisplay.Nearest (list, tGun.position, IsValidTarget);
	}

	/// <summary>
	/// Not destroyed, not downed, not this unit and not on this unit's side.
	/// </summary>
	bool IsValidTarget (Transform target) {
		if (target == null || target.name.ToLower ().Contains ("downed")) {
			return false;
		}
		Transform p = target;
		while (p != null) {
			SimDamagablePart part = p.GetComponent<SimDamagablePart> ();
			if (part) {
				if (myDamagable && (part == myDamagable || part.mySide == myDamagable.mySide)) {
					return false;
				}
				return !part.name.ToLower ().Contains ("downed");
			}
			p = p.parent;
		}
		return true;
	}

	float Wrap (float angle) {
		if (angle > 180f) {
			angle -= 360f;
		}
		return angle;
	}
}
