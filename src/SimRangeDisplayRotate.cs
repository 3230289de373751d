using UnityEngine;
using System.Collections;

public class SimRangeDisplayRotate : MonoBehaviour {
	public SimRadar radar;
	public float distance;
	public Transform tRotateDisc;
	public float maxRange; // distance from an aircraft that the needle rotates to minmax
	public bool isReverse; // change the direction of motion of the needle
	private Transform t;
	public float angle;
	private ArrayList targetList;
	public string RotateAxis = "Z"; // The dial to rotate
	
	// parameters to adjust the dial
	public float maxAngle= 90.0f;

	void Start () {
		t = transform;
	}

	void RadarUpdate () {
		// With no target in maxRange, the needle rests at maxAngle.
		float dist = maxRange;
		targetList = radar.targetList;
		for (int i = 0; i < targetList.Count; i++) {
			Transform target = targetList[i] as Transform;
			if (target != null) {
				float tempDist = Vector3.Distance(target.position, t.position);
				if (tempDist < dist) {
					dist = tempDist;
				}
			}
		}
		distance = dist;
	}

	void Update () {
		// Distance is fractioned of maxRange, e.g. 2000 of 4000 at 90 gives 45 degrees; only Z is
		// rotated whatever RotateAxis says.
		float targetAngle = distance/maxRange*maxAngle;
		if (isReverse) {
			targetAngle = -targetAngle;
		}
		// Eases toward the target angle at a frame-rate-scaled rate instead of snapping.
		angle = Mathf.Lerp(angle, targetAngle, Time.deltaTime*5);
		tRotateDisc.localEulerAngles = new Vector3(tRotateDisc.localEulerAngles.x, tRotateDisc.localEulerAngles.y, angle);

	}
}
