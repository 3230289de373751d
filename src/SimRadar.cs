/*
 * Scans periodically for targets. Each SlowUpdate collects colliders on targetLayer within
 * radarRange. It drops those named with "downed", those within minDistance, those with the wrong
 * tag, and those outside the yaw and pitch field of view. Survivors fill targetList and targetDist
 * in step. It then sets closestTarget and broadcasts RadarUpdate, which consumers answer by
 * reading targetList. Thirty seconds after Start it broadcasts SetRadarRef with this object, and
 * enabling or disabling the component starts or stops scanning.
 */
using UnityEngine;
using System.Collections;

public class SimRadar : MonoBehaviour {
	public LayerMask targetLayer;
	public LayerMask radarBlockLayer;
	public float radarRange = 20000.0f;
	private float _scanFreq = 0.5f;
	public float minDistance = 10;
	public float maxPitchFOV = 25;
	public float maxYawFOV = 25;
	public string targetTag = "Aircraft"; // eg "Aircraft" or "Ship" or "Person" or "Terrain"
	public ArrayList targetList = new ArrayList();
	public ArrayList targetDist = new ArrayList();
	public bool Act = true;
	public int targetListCount;
	public float pitchOffset;
	private Transform t;
	private Transform tLooker;
	private GameObject player;
	public Transform closestTarget;
	private Vector3 mainCamPos;
	private Vector3 myPos;
	public Collider[] targets;

	void Start () {
		Invoke("SlowStart", 30);
		t = transform;
		if (_scanFreq == 0) {
			_scanFreq = Random.Range(0.1f, 0.9f);
		}
		// The first scan comes after a random delay of 0 to 30 seconds, then repeats every 1/0.5 =
		// 2 seconds.
		InvokeRepeating("SlowUpdate", Random.Range(0.0f, 30.0f), 1/_scanFreq);
		tLooker = new GameObject().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
		tLooker.localEulerAngles = Vector3.zero;
	}

	void SlowStart () {
		BroadcastMessage("SetRadarRef", this.gameObject, SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable () {
		if (!IsInvoking("SlowUpdate")) {
			InvokeRepeating("SlowUpdate", 0.5f, 1/_scanFreq);
		}
	}

	void OnDisable () {
		if (IsInvoking("SlowUpdate")) {
			CancelInvoke("SlowUpdate");
		}
	}

	void SlowUpdate () {
		// The lists are cleared in place, so the list objects other components read stay the same
		// instances.
		targetList.RemoveRange(0, targetList.Count);
		targetDist.RemoveRange(0, targetDist.Count);
		targets = Physics.OverlapSphere(t.position, radarRange, targetLayer.value);
		float dist = radarRange;
		Transform tempClosestTarget = null;
		foreach (Collider thing in targets) {
			Transform target = thing.transform;
			if(!target.name.ToLower().Contains("downed")){
				float tempDist = Vector3.Distance(target.position, t.position);
				if (tempDist > minDistance) {
					// A field of view of 360 or more on both axes skips the angle tests entirely.
					if (maxYawFOV >= 360 && maxPitchFOV >= 360) {
						if (target.tag == targetTag || targetTag == "Untagged") {
							targetList.Add(target);
							targetDist.Add(tempDist);
							if (tempDist < dist) {
								tempClosestTarget = target;
								dist = tempDist;
							}
						}
					} else {
						tLooker.LookAt(target);
						// Euler angles come back in 0–360. Subtracting 360 from anything above 180
						// maps them to -180..180, so a local x of 350 becomes -10.
						float tempX = tLooker.localEulerAngles.x;
						if (tempX > 180) {
							tempX -= 360;
						}
						float yAngle = tempX;
						tempX = tLooker.localEulerAngles.y;
						if (tempX > 180) {
							tempX -= 360;
						}
						float xAngle = tempX;
						if (Mathf.Abs(xAngle) <= maxYawFOV/2) {
							if (target.tag == targetTag || targetTag == "Untagged") {
								if (pitchOffset == 0) {
									if (Mathf.Abs(yAngle) <= maxPitchFOV/2) {
										targetList.Add(target);
										targetDist.Add(tempDist);
									}
								} else {
									// A positive x rotation in Unity points down, so negating the
									// angle makes up positive. With offset 10 and a pitch FOV of
									// 25, pitch from -2.5 to 22.5 is accepted.
									yAngle = -yAngle;
									if (yAngle <= maxPitchFOV/2 + pitchOffset && yAngle >= pitchOffset - maxPitchFOV/2) {
										targetList.Add(target);
										targetDist.Add(tempDist);
									}
								}
								if (tempDist < dist) {
									tempClosestTarget = target;
									dist = tempDist;
								}
							}
						}
					}
				}
			}
		}
		closestTarget = tempClosestTarget;
		targetListCount = targetList.Count;
		BroadcastMessage("RadarUpdate", SendMessageOptions.DontRequireReceiver);
	}

	bool CanSeeTarget (Transform myTarget, float dist) {
		// Casts along tLooker's current forward, which is whatever direction the last LookAt left
		// it in.
		if (Physics.Raycast(new Ray(tLooker.position, tLooker.forward), dist + Global.radarTerrainInterferenceDist, radarBlockLayer.value)) {
			return false;
		}
		return true;
	}
}
