/*
 * After each radar scan, stores the radar-listed target nearest this transform and its distance,
 * or radarRange if there is none. It then sends the flak guns a SetTimer equal to distance over
 * Global.bulletVelocity, plus a random offset between -1 and 1.
 */
using UnityEngine;
using System.Collections;

public class SimRangeDisplay : MonoBehaviour {
	public SimRadar radar;
	public float radarRange;
	public float distance;
	public GameObject flak_guns;
	public Transform tLockedTarget;
	private Transform t;
	private ArrayList targetList;

	void Start () {
		t = transform;
	}

	void RadarUpdate () {
		radarRange = radar.radarRange;
		float dist = radarRange;
		Transform tempLockedTarget = null;
		targetList = radar.targetList;
		for (int i = 0; i < targetList.Count; i++) {
			Transform target = targetList[i] as Transform;
			if (target != null) {
				float tempDist = Vector3.Distance(target.position, t.position);
				if (tempDist < dist) {
					dist = tempDist;
					tempLockedTarget = target;
				}
			}
		}
		tLockedTarget = tempLockedTarget;
		distance = dist;
		if (flak_guns) {
			flak_guns.BroadcastMessage("SetTimer", (distance/Global.bulletVelocity) + Random.Range(-1.0f, 1.0f), SendMessageOptions.DontRequireReceiver);
		}
	}
}
