/*
 * Aims a turret at the current target of its AIGunner, every frame. A hidden looker child points
 * at the target, or at a lead point when calcLeadTime is set. The looker's local pitch and yaw are
 * clamped to limits and eased into the tPitch and tYaw parts, whose angles are then copied to the
 * extra tPitchs and tYaws.
 */
using UnityEngine;

public class SimSAMpod_controller : MonoBehaviour {

	public Rigidbody myRigid;
	public AIGunner aiGunner;
	Transform tLooker;
	Transform tAimPoint;
	Transform t;
	public Transform myTarget;
	public Transform tYaw;
	public Transform tPitch;
	public Transform[] tYaws;
	public Transform[] tPitchs;
	public float maxPitch = 350f;
	public float minPitch = 290f;
	public float maxYaw = 180f;
	public float minYaw = -180f;
	public float turnSpeed = 0.5f;
	public bool calcLeadTime=false;

	Vector3 yawTarget;
	Vector3 pitTarget;
	
	void Start () {
		t = transform;
		tLooker = new GameObject().transform; 
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
		tLooker.name = "SAM_tLooker";
		tAimPoint = new GameObject().transform;
		tAimPoint.name = "tAimPoint";
		tAimPoint.parent = t;
		tAimPoint.localPosition = Vector3.zero;
	}

	void Update () {

		if(aiGunner==null){
			myTarget=null;
			return;
		}
		myTarget=aiGunner.myTarget;

		if(myTarget){
			if(calcLeadTime&&myTarget.GetComponent<Rigidbody>()!= null){
				float dist = Vector3.Distance(t.position,myTarget.position);
				// For example, 1000 units at a bulletVelocity of 500 gives 2 s, and a relative
				// velocity of (50,0,0) then puts the aim point 100 units ahead. Without myRigid,
				// tAimPoint keeps its previous position.
				float travelTime = dist/Global.bulletVelocity;
				if(myRigid){
					tAimPoint.position = myTarget.position + (myTarget.GetComponent<Rigidbody>().velocity-myRigid.velocity)*(travelTime);
				}

				tLooker.LookAt(tAimPoint);
			} else {
				tLooker.LookAt(myTarget);
			}


			float pitAng = tLooker.localEulerAngles.x;
			if(pitAng>180) pitAng-=360;
			// DeltaAngle turns the limits into signed angles: the defaults 350 and 290 become -10
			// and -70, so pitch is held between -70 and -10.
			pitAng = Mathf.Max(Mathf.Min(pitAng,Mathf.DeltaAngle(0,maxPitch)),Mathf.DeltaAngle(0,minPitch));
			
			float yawAng = tLooker.localEulerAngles.y;
			if(yawAng>180) yawAng-=360;
			yawAng = Mathf.Max(Mathf.Min(yawAng,maxYaw),minYaw);


			// Returning here when tYaw is missing also skips the pitch update.
			if(tYaw==null)
				return;

			// Each frame closes a fraction deltaTime*turnSpeed of the gap, about 0.008 at 60 fps
			// with the default 0.5.
			tYaw.localEulerAngles = new Vector3(tYaw.localEulerAngles.x ,
			                                    Mathf.LerpAngle(tYaw.localEulerAngles.y,yawAng,Time.deltaTime*turnSpeed),
			                                    tYaw.localEulerAngles.z);
			foreach(Transform ty in tYaws){
				if(ty)ty.localEulerAngles = tYaw.localEulerAngles;
			}

			
			if(tPitch==null)
				return;
			tPitch.localEulerAngles = new Vector3(Mathf.LerpAngle(tPitch.localEulerAngles.x,pitAng,Time.deltaTime*turnSpeed),
			                                      tPitch.localEulerAngles.y,
			                                      tPitch.localEulerAngles.z);
			foreach(Transform tp in tPitchs){
				if(tp)tp.localEulerAngles = tPitch.localEulerAngles;
			}
		}
	}
}
