/*
 * Drives a heat-seek tone and the missiles' lock target from radar scans. The radar broadcasts
 * RadarUpdate after each scan. RadarUpdate then locks the nearest listed target within radar range
 * whose own forward axis lies within Global.maxHeatSeekLockAngle of the radar's forward axis.
 * Missiles and receivers up the hierarchy get SetHeatSeekTarget once per newly locked target, and
 * ClearHeatSeekTarget once when lock is lost. Update switches the looping clip to match.
 */
using UnityEngine;
using System.Collections;

public class SimHeatSeekTone : MonoBehaviour {
	public SimRadar radar;
	public float radarRange;
	public float distance;
	public Transform lockedTarget;
	public GameObject heatSeekMissiles;
	public GameObject[] heatSeekMissiles2;
	public AudioClip seekTone;
	public AudioClip lockTone;
	public int prevLockedTargetID;
	public bool setTarget;
	private Transform t;
	private ArrayList targetList;

	void Start () {
		t = transform;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().clip = seekTone;
		GetComponent<AudioSource>().Play();
	}

	void Update () {
		if (lockedTarget != null) {
			// The clip is swapped and restarted only when lock state changes, so the looping tone
			// is not restarted every frame.
			if (GetComponent<AudioSource>().clip == seekTone) {
				GetComponent<AudioSource>().clip = lockTone;
				GetComponent<AudioSource>().Play();
			}
		}
		else{
			if (GetComponent<AudioSource>().clip == lockTone) {
				GetComponent<AudioSource>().clip = seekTone;
				GetComponent<AudioSource>().Play();
			}
		}
	}

	void RadarUpdate () {
		lockedTarget = null;
		radarRange = radar.radarRange;
		float dist = radarRange;
		targetList = radar.targetList;
		for (int i = 0; i < targetList.Count; i++) {
			Transform target = targetList[i] as Transform;
			if (target != null) {
				// This compares forward axes, not the bearing to the target: a target flying the
				// same way as the radar gives angle 0.
				float angle = Vector3.Angle(radar.transform.forward, target.forward);
				float tempDist = Vector3.Distance(target.position, t.position);
				if (tempDist < dist && angle <= Global.maxHeatSeekLockAngle) {
					lockedTarget = target;
					dist = tempDist;
				}
			}
		}
		distance = dist;

		if (lockedTarget) {
			// A different instance ID clears setTarget so the new target is sent. The same target
			// on later scans is not sent again.
			if (prevLockedTargetID != lockedTarget.GetInstanceID()) {
				setTarget = false;
			}
			if (!setTarget) {
				setTarget = true;
				if (heatSeekMissiles) {
					heatSeekMissiles.BroadcastMessage("SetHeatSeekTarget", lockedTarget, SendMessageOptions.DontRequireReceiver);
				}
				foreach (GameObject missile in heatSeekMissiles2) {
					if (missile) missile.BroadcastMessage("SetHeatSeekTarget", lockedTarget, SendMessageOptions.DontRequireReceiver);
				}
				SendMessageUpwards("SetHeatSeekTarget", lockedTarget);
			}
			prevLockedTargetID = lockedTarget.GetInstanceID();
		}
		else if (setTarget) {
			setTarget = false;
			if (heatSeekMissiles) {
				heatSeekMissiles.BroadcastMessage("ClearHeatSeekTarget", SendMessageOptions.DontRequireReceiver);
			}
			foreach (GameObject missile in heatSeekMissiles2) {
				if (missile) missile.BroadcastMessage("ClearHeatSeekTarget", SendMessageOptions.DontRequireReceiver);
			}
			SendMessageUpwards("ClearHeatSeekTarget");
		}
	}
}
