/*
 * Aims a two-axis gun turret at one target and fires its weapons by broadcasting messages.
 * Candidates arrive through SetTargetList, and distances arrive through SetTargetDist. The second
 * call runs SelectTarget, which keeps the current target or picks a random one. GunAngleCalc runs
 * on a timer and points a hidden child transform at the target, leading it by its velocity when a
 * rigidbody is found. It stores the signed pitch and yaw; Update turns the platforms toward that
 * child and sets fire while the angles are within limits. FireNow reschedules itself and
 * broadcasts FireMethodName while fire is set.
 */
using UnityEngine;
using System.Collections;

public class GunTurretAIController : MonoBehaviour {

	public string FireMethodName = "Trigger";
	public SimDamagablePart simDamage;

	public Transform myTarget;
	public float myTargetDistance;
	public Transform platformYaw;
	public Transform platformPitch;

	public float rotateSpeed = 1.0f;
	public float gunYaw = 0f;
	public float orgGunYaw = 0f;
	public float gunPitch = 0f;
	public float orgGunPitch = 0f;

	/// <summary>
	/// Read only in Start, where it is halved: 1.5 makes GunAngleCalc run every 0.75 s.
	/// </summary>
	public float GunAimCalcDelay = 1.5f;
	/// <summary>
	/// With the default 0.25, the lead time gets at least ±0.25 s of jitter and the reported target
	/// altitude gets ±12.5 of jitter.
	/// </summary>
	public float aim_error_factor = 0.25f;

	/// <summary>
	/// Limits are in degrees, in this transform's local frame, and are compared with the signed
	/// angles from GunAngleCalc.
	/// </summary>
	public float minPitchAngle = -20;
	public float maxPitchAngle = 60;
	public float minYawAngle = -90;
	public float maxYawAngle = 90;

	public SimLandingGear simLandingGear;
	/// <summary>
	/// Update parks the turret whenever this equals isGearDown, so true means the turret acts only
	/// with the gear up.
	/// </summary>
	public bool ActOnlyGearUp = true;

	public bool fire;

	public float timeToTarget;
	public float targetPitchAngle;
	public float targetYawAngle;
	public float targetASL;

	public float damage;

	/// <summary>
	/// FireNow waits fireSpeedFactor_Inv * (random(-1,1) + fireDelayRate * 20); with the defaults
	/// that is 1 * (r + 10), so 9 to 11 s.
	/// </summary>
	public float fireDelayRate = 0.5f;
	public float fireSpeedFactor_Inv = 1.0f;
	public GameObject targetGunGroup;
	public GameObject[] targetGunGroups;

	/// <summary>
	/// Must be parallel to targets, because SelectTarget reads a distance with the same index as
	/// its target.
	/// </summary>
	System.Collections.ArrayList targetDists;
	System.Collections.ArrayList targets;
	/// <summary>
	/// A child placed at zero local pose, so after LookAt its local angles are the aim angles
	/// relative to the turret.
	/// </summary>
	Transform tLooker;

	Transform t;
	Transform tSeaLevel;

	public bool fireIndicator = false;

	public bool act = true;

	public void WeaponAct(){
		if (targetGunGroup) targetGunGroup.BroadcastMessage("WeaponAct",SendMessageOptions.DontRequireReceiver);
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("WeaponAct",SendMessageOptions.DontRequireReceiver);
	}

	public void WeaponDeAct(){
		if (targetGunGroup) targetGunGroup.BroadcastMessage("WeaponDeAct",SendMessageOptions.DontRequireReceiver);
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("WeaponDeAct",SendMessageOptions.DontRequireReceiver);
	}

	void SetWeaponIndex(int i){
		if (targetGunGroup) targetGunGroup.BroadcastMessage("SetWeaponIndex",i);
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("SetWeaponIndex",i,SendMessageOptions.DontRequireReceiver);
	}

	void SetWeaponManager(GameObject weaponMan){
		if (targetGunGroup) targetGunGroup.BroadcastMessage("SetWeaponManager",weaponMan);
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("SetWeaponManager",weaponMan,SendMessageOptions.DontRequireReceiver);
	}

	public void SetFireRateFactor(float rate){
		fireSpeedFactor_Inv = rate;
	}

	/// <summary>
	/// Health 100 gives 0 and health 90 gives 0.1; from 0.15 (health 85 or less) FireNow stops
	/// rescheduling.
	/// </summary>
	void UpdateHealth(float _health){
		damage = (100f - _health) / 100f;
	}

	void Start(){
		// Needs an object tagged SeaLevel; its height is the reference for the target altitude.
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		// The random 0 to 5 s first delay keeps turrets that start together from firing in step.
		Invoke("FireNow",Random.Range(0f,5f));
		InvokeRepeating("GunAngleCalc",GunAimCalcDelay / 2f,GunAimCalcDelay / 2f);

		t = transform;
		tLooker = new GameObject().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
		tLooker.localEulerAngles = Vector3.zero;


		
		// Records the starting angles as the neutral pose that Update returns to when it has no
		// target.
		if (platformYaw) orgGunYaw = platformYaw.localEulerAngles.y;
		if (platformPitch) orgGunPitch = platformPitch.localEulerAngles.x;

	}
	
	void PlayerBailed(){
		VehicleDestroyed();
	}
	
	void SetAct(bool val){
		act = val;
	}

	/// <summary>
	/// Removing this component ends Update and further message handling for the turret.
	/// </summary>
	void VehicleDestroyed(){	//this will be called by critical part when it gets 0 health
		act = false;
		Destroy(gameObject.GetComponent<Collider>());
		Destroy(gameObject.GetComponent<GunTurretAIController>());
	}

	void SetTargetDist(System.Collections.ArrayList _targetDists){
		targetDists = _targetDists;
		SelectTarget();
	}
	
	void SetTargetList(System.Collections.ArrayList _targets){
		targets = _targets;
	}

	void ClearAllTargets(){
		if (targets != null) targets.Clear();
		myTarget = null;
	}



	/// <summary>
	/// Expects SetTargetList to have run first. A target that is held but no longer in the list
	/// keeps its last distance; Update drops it only when it goes out of limits.
	/// </summary>
	void SelectTarget(){
		if (targets.Count > 0){
			if (myTarget == null){
				int n = Random.Range(0,targets.Count);
				myTarget = (Transform) targets[n];
				myTargetDistance = (float)targetDists[n];
				BroadcastMessage("SetTarget",myTarget,SendMessageOptions.DontRequireReceiver);
				// tLooker exists only after Start, so an early distance update skips the aim
				// calculation.
				if (tLooker != null) GunAngleCalc();
			}
			else{
				int k = targets.IndexOf(myTarget);
				if (k >= 0)	myTargetDistance = (float)targetDists[k];
			}
		}
		else{
			myTarget = null;
			myTargetDistance = 0;
		}
	}

	


	void GunAngleCalc(){
		if (!act) return;
		if (myTarget == null) return;
		Vector3 p;
		
		// Uses the target's own rigidbody, else its parent's; a target with neither is aimed at
		// where it is now.
		if (myTarget.GetComponent<Rigidbody>() != null) p = CalcLeadTime(myTarget.GetComponent<Rigidbody>());
		else if (myTarget.parent != null && myTarget.parent.GetComponent<Rigidbody>() != null) p = CalcLeadTime(myTarget.parent.GetComponent<Rigidbody>());
		else p = myTarget.position;

		tLooker.LookAt(p);

		// Euler angles come in 0 to 360, so 350 becomes -10 for the limit checks.
		float temp = tLooker.localEulerAngles.x;
		if (temp > 180f) temp -= 360f;
		targetPitchAngle = temp;

		temp = tLooker.localEulerAngles.y;
		if (temp > 180f) temp -= 360f;
		targetYawAngle = temp;


	}

	void Update(){
		if (simLandingGear)
			if (ActOnlyGearUp == simLandingGear.isGearDown || simLandingGear.inprogress) {
				gunYaw = Mathf.LerpAngle (gunYaw, 0f, Time.deltaTime * rotateSpeed);
				gunPitch = Mathf.LerpAngle (gunPitch, 0f, Time.deltaTime * rotateSpeed);
				platformYaw.localEulerAngles = new Vector3 (platformYaw.localEulerAngles.x, gunYaw, platformYaw.localEulerAngles.z);
				platformPitch.localEulerAngles = new Vector3 (gunPitch, platformPitch.localEulerAngles.y, platformPitch.localEulerAngles.z);
				fire = false;
				return;
			}


		if (!act) return;

		// The angles checked here date from the last GunAngleCalc run, so they can be up to one
		// timer period old.
		if (myTarget != null && targetPitchAngle >= minPitchAngle && targetPitchAngle <= maxPitchAngle && targetYawAngle >= minYawAngle && targetYawAngle <= maxYawAngle){

			// The lerp factor is deltaTime * rotateSpeed: at 60 fps and a speed of 1, each frame
			// closes about 1.7% of the remaining angle.
			gunYaw = Mathf.LerpAngle(gunYaw, tLooker.localEulerAngles.y, Time.deltaTime * rotateSpeed);
			gunPitch = Mathf.LerpAngle(gunPitch, tLooker.localEulerAngles.x, Time.deltaTime * rotateSpeed);
			
			platformYaw.localEulerAngles = new Vector3(platformYaw.localEulerAngles.x, gunYaw, platformYaw.localEulerAngles.z);
			platformPitch.localEulerAngles = new Vector3(gunPitch, platformPitch.localEulerAngles.y, platformPitch.localEulerAngles.z);

			fire = true;
		}
		else{
			// A target outside the limits is dropped, so the next distance update picks a new
			// one.
			myTarget = null;
			fire = false;

			//go back to neutral if platformYaw is diff

			if (platformYaw != null){
				// Both angles are read from localEulerAngles (0 to 360), so the 3 degree dead band
				// compares like with like; pitch moves only while yaw is outside it.
				if (Mathf.Abs(platformYaw.localEulerAngles.y - orgGunYaw) > 3f){
					gunYaw = Mathf.LerpAngle(gunYaw, orgGunYaw, Time.deltaTime * rotateSpeed);
					gunPitch = Mathf.LerpAngle(gunPitch, orgGunPitch, Time.deltaTime * rotateSpeed);
					
					platformYaw.localEulerAngles = new Vector3(platformYaw.localEulerAngles.x, gunYaw, platformYaw.localEulerAngles.z);
					platformPitch.localEulerAngles = new Vector3(gunPitch, platformPitch.localEulerAngles.y, platformPitch.localEulerAngles.z);
				}
			}
		}

	}

	void FireNow(){
		fireIndicator = ! fireIndicator; 
		// Rescheduling comes before the act check, so the loop survives while the turret is
		// inactive but ends for good once damage reaches 0.15.
		if (damage < 0.15f) Invoke("FireNow",fireSpeedFactor_Inv * (Random.Range(-1f,1f) + fireDelayRate * 20f));
		if (!act) return;
		if(fire){
			foreach(GameObject go in targetGunGroups) go.BroadcastMessage(FireMethodName,SendMessageOptions.DontRequireReceiver);
			// Every group in targetGunGroups fires, and the single group too; the turret's own
			// hierarchy fires only when no single group is set.
			if (targetGunGroup) targetGunGroup.BroadcastMessage(FireMethodName,SendMessageOptions.DontRequireReceiver);
			else BroadcastMessage(FireMethodName,SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Forwards the trigger without checking act or fire.
	/// </summary>
	void Trigger(){
		//trigger pull from an external script to use the AI controller merely as a tracker
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("Trigger",SendMessageOptions.DontRequireReceiver);
		if (targetGunGroup) targetGunGroup.BroadcastMessage("Trigger",SendMessageOptions.DontRequireReceiver);
	}
		void Trigger(int weaponIndex){
		//trigger pull from an external script to use the AI controller merely as a tracker
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("Trigger", weaponIndex, SendMessageOptions.DontRequireReceiver);
		if (targetGunGroup) targetGunGroup.BroadcastMessage("Trigger",weaponIndex,SendMessageOptions.DontRequireReceiver);
	}

	void ReplyWithDesc(){
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("ReplyWithDesc",SendMessageOptions.DontRequireReceiver);
		if (targetGunGroup) targetGunGroup.BroadcastMessage("ReplyWithDesc",SendMessageOptions.DontRequireReceiver);
	}

	void FireOnceReset(){
		foreach(GameObject go in targetGunGroups) go.BroadcastMessage("FireOnceReset",SendMessageOptions.DontRequireReceiver);
		if (targetGunGroup) targetGunGroup.BroadcastMessage("FireOnceReset",SendMessageOptions.DontRequireReceiver);
	}
	
	Vector3 CalcLeadTime(Rigidbody rig_target){
		// The spread adds twice the shared gunner error to this turret's own factor.
		float aim = aim_error_factor + SunMoonController.gunner_error_factor * 2;
		
		Vector3 p = rig_target.transform.position;
		Vector3 v = rig_target.velocity;

		// A distance of 1000 at a bullet speed of 800 gives 1000 / 800 * 1.5 = 1.875 s.
		timeToTarget = (myTargetDistance / Global.bulletVelocity) * 1.5f;	//time must be longer than calculated due to lack of velocity compensation
		targetASL = rig_target.position.y - tSeaLevel.position.y;
		
		BroadcastMessage("SetTimer",timeToTarget,SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("SetTargetASL", targetASL + Random.Range(-aim_error_factor * 50f, aim_error_factor * 50f),SendMessageOptions.DontRequireReceiver);
		
		// Predicted point = position + velocity * (flight time ± aim), a straight-line lead.
		return p + (v * (timeToTarget + Random.Range(-aim,aim)));
	
	}
	
}
