/*
 * Keeps a trigger aim spot ahead of the locked target so the shooter can lead it. Start sets the
 * radar layer by player side and builds a child sphere trigger on layer 5. Update moves the spot
 * to the predicted point or hides it.
 */
using UnityEngine; using System.Collections;

public class SimBulletLeadCalc : MonoBehaviour {
	public SimRadar radar;
	public SimRangeDisplay rangeDisplay;
	public Rigidbody myRigid;
	public Transform myTarget;
	public float targetDist;
	public float timeToTarget;
	
	private Transform tAimPoint;
	private GameObject goAimPoint;
	
	private Transform t;
	
	void Start () {
		// Returning here leaves goAimPoint null, so Update does nothing.
		if(GlobalNetwork.isNoOutsideView) return;
		
		if(Global.playerSide == 1) radar.targetLayer = 32768;
		else radar.targetLayer = 8192;
		
		t = transform;
		
		tAimPoint = new GameObject().transform;
		tAimPoint.parent = transform;
		tAimPoint.localPosition = Vector3.zero;
		tAimPoint.gameObject.layer = 5;
		tAimPoint.gameObject.AddComponent<SphereCollider>();
		tAimPoint.GetComponent<Collider>().isTrigger=true;
		tAimPoint.tag = "AimSpot";
		goAimPoint = tAimPoint.gameObject;
	}
	
	void Update () {
		if( goAimPoint != null ){
			myTarget = rangeDisplay.tLockedTarget;
			
			if( myTarget != null &&  myTarget.GetComponent<Rigidbody>()!=null ){
				goAimPoint.SetActive(true);
				
				targetDist = Vector3.Distance(t.position, myTarget.position);
				timeToTarget = targetDist/Global.bulletVelocity;
				// Relative velocity times flight time: at 1000 m and a bulletVelocity of 1000, a
				// relative speed of 50 m/s shifts the spot 50 m.
				tAimPoint.position = myTarget.position + (myTarget.GetComponent<Rigidbody>().velocity - myRigid.velocity)*timeToTarget;
			}
			else{
				goAimPoint.SetActive(false);
			}
		}
	}
}
