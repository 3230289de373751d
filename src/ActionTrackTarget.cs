using UnityEngine;
using FSACrossPlatform;

/// <summary>
/// This component is attached to a Plane that needs autopilot flight ops.
/// It will track toward a target.
/// </summary>
public class ActionTrackTarget : MonoBehaviour {
	
	[Header("Parameters")]
	public float rollFactor = 0.5f;
	public float pitFactor = 1;
	public float manuverFactor = 1;                                             // slowly change
	public float skillFactor = 1;                                               // randomize      
	public float firingMinAgle = 5;
	public float firingRange = 1000;

    [Header("Internal")]
	public SimAircraft aircraft; 									// the aircraft
	public SimAircraftControl control;                              // the flight system of the aircraft
	public SimPlaneAutoPilot auto;                                  // the autopilot of the aircraft
	public AIPlane aiPlane;
	public SimRadar simRadar;
	public SimRadar friendlyRadar;
	public AITeamWork aiTeamWork;

	public Transform myTarget; 										// the target
	Transform t;													//transform of the aircraft
	Transform tAimPoint;											// aiming point
	Transform tLooker;												// get the firing angle

	public Vector3 steering;										// steering
	public float targetDist;                                        // distance from target
	public bool testFire;											// if true, will test the firing
	public float inAileron;                                         // Aileron value
	public float inElevator;                                        // elevation value
	public GameObject weaponGroup;                                  // the gun group

	public float firingAngle;										// the current firing angle of the aircraft

    Transform temp_myTarget;

    Rigidbody tarRigid;												//rigidbody of the target
    bool isExplode;
	


	// ======================== MONOBEHAVIOUR ============================

	void Start() {
		t = transform;		//transform of this aircraft		
        //
        tAimPoint = new GameObject().transform;
		tAimPoint.name = "tAimPoint";
        tAimPoint.parent = t;                                       //set its parent to be this transform
        tAimPoint.localPosition = Vector3.zero;                     //position at zero
        //
		tLooker = new GameObject ().transform;
		tLooker.parent = t;
		tLooker.name = "tLooker";
		tLooker.localPosition = Vector3.zero;

        //if the skill factor is zero, choose a random skill value up to 1
		if (skillFactor == 0) {
			// Only a skill of exactly zero is randomised, so 0.05 keeps the steering gains above
			// zero.
			skillFactor = Random.Range(0.05f, 1f);
		}
	}

	void SetSkillIndex(float skill) {
		skillFactor = skill;
	}

	void OnDestroy() {
		// Only tAimPoint is destroyed here; tLooker is a child of this transform and goes with it.
		Destroy (tAimPoint.gameObject);
	}

	void OnEnable() {
        //set the autopilot
		auto.enable_AutoThrottle = true;
		auto.headingLCK = false;                                    //disable heading lock
		auto.enableAileronControl = false;                          //disable roll mode
		auto.enableElevatorControl = false;                         //disable pitch mode
		auto.maxBankAngle = 360;                                    //bank angle maximum is 360

        //jettison all bombs/missiles
        weaponGroup.BroadcastMessage ("JettisonNow", SendMessageOptions.DontRequireReceiver);
	}

	void OnDisable() {
        //set the autopilot
		auto.enableElevatorControl = true;                  // enable pitch mode
        auto.enableAileronControl = true;                   // enable roll mode

		auto.enable_AutoThrottle = true;                    //enable autothrottle

		// Tells parent scripts the track has ended, whether it ended on losing the target, on
		// Explode or on a manual disable.
		SendMessageUpwards ("OnActionTrackCompleted", SendMessageOptions.DontRequireReceiver);           //send the onactiontrackcomplete 
	}

	void RadarUpdate() {
		// An empty radar list disables this object, which runs OnDisable and hands control back to
		// the autopilot.
		if (simRadar.targetList.Count == 0) {
			gameObject.SetActive(false);
			return;
		}
		if (myTarget == null) {				//and if there is no target
			// With no current target one is picked at random; only later updates switch to the
			// closest.
			temp_myTarget = (Transform)simRadar.targetList [Random.Range (0, simRadar.targetList.Count)];
		} else if (simRadar.closestTarget != null && myTarget.GetInstanceID () != simRadar.closestTarget.GetInstanceID ()) {
			temp_myTarget = simRadar.closestTarget;
		}

        // The pick only becomes myTarget once ClearToEngage runs, either here or when a teammate's
        // TeamEngaging reply names another target.
        SendMessageUpwards("sendMessage", "checkEngage");

        // A lone target or no teammates means there is nobody to share with, so engage at once.
        if (simRadar.targetList.Count == 1 || aiTeamWork.teamMateCount == 0) {
			ClearToEngage ();
		}
	}

    void TeamEngaging(GameObject teamTarget){
		// Does nothing if the teammate already engages the same object, so two planes avoid taking
		// the same target.
		if (teamTarget != null && temp_myTarget != null && temp_myTarget.gameObject.GetInstanceID () == teamTarget.GetInstanceID ()) {
		} else {
			ClearToEngage ();
		}
	}

	void ClearToEngage () {
		myTarget = temp_myTarget;
		if (myTarget != null) {
			aiTeamWork.targetEngaging = myTarget.gameObject;
		}
	}

    void Update () {
		if (myTarget != null && !isExplode) {
			// Downed planes are found by name, so any rename that adds "downed" ends the track.
			if (myTarget.name.ToLower ().Contains ("downed")) {
				myTarget = null;
				aiTeamWork.targetEngaging = null;
				gameObject.SetActive (false);
				return;
			}
			targetDist = Vector3.Distance (t.position, myTarget.position);

			if (myTarget.name == "AimSpot") {
				// An AimSpot is a child marker, so its velocity comes from the parent's Rigidbody.
				tarRigid = myTarget.parent.GetComponent<Rigidbody> ();
			} else {
				tarRigid = myTarget.GetComponent<Rigidbody> ();
			}

			if ( tarRigid != null) {
				float timeTotal = 0;
				timeTotal = targetDist / Global.bulletVelocity;

				// Lead the aim by the relative velocity over the bullet flight time. Example: 1000
				// m at 1000 m/s bullets is 1 s, so a closing difference of 50 m/s moves the aim
				// point 50 m.
				tAimPoint.position = myTarget.position + ((tarRigid.velocity - aircraft.myRigid.velocity) * timeTotal);

				if (targetDist <= firingRange / 2) {
                    // Inside half the firing range, match target speed but never below stall; the
                    // ±50 jitter varies the spacing.
                    auto.setAirSpeed = Mathf.Max(tarRigid.velocity.magnitude, aircraft.stallSpeed) + Random.Range(-50f, 50f);
                } else {
					auto.setAirSpeed = aircraft.topSpeed_ms + Random.Range (-50f, 50f);
				}
            } else {
				tAimPoint.position = myTarget.position;
                auto.setAirSpeed = aircraft.topSpeed_ms;
            }

			tLooker.LookAt (tAimPoint);

			//have to fly to target point, not the transform.position; steering will determine the roll of the aircraft
			steering = t.InverseTransformPoint (tAimPoint.position);

			// Clamped between 1 and 1.5: at 2000 m with a 1000 m range the ratio is 1, at 1000 m
			// and closer it is 1.5.
			float maneverRatio = Mathf.Min(Mathf.Max (firingRange * 2 / targetDist, 1), 1.5f);           //the lesser the targetDist, the bigger the manuverfactor
            manuverFactor = Mathf.Lerp(manuverFactor, maneverRatio, Time.deltaTime * skillFactor);		//time to slowly catch up

			//roll control input
			inAileron = steering.x * manuverFactor * skillFactor * rollFactor / targetDist; // divide by targetDist so it's not so sensitive close up

			control.inputAil = inAileron;

			//pitch control input
			inElevator = -(steering.y * manuverFactor * skillFactor * pitFactor) / targetDist;
			control.inputEle = Mathf.Max(Mathf.Min(inElevator, 1.5f * skillFactor), -1.5f * skillFactor);     // (need to maximize elevation power to climb)

			// Holds fire while the friendly radar sees any friendly, after steering has already
			// been applied.
			if (friendlyRadar.targetListCount > 0) {
				return;
			}		
			
			//get the firing angle
			firingAngle = Vector3.Angle (tLooker.forward, t.forward);
			// The && binds tighter than ||, so testFire fires regardless of angle and range.
			if (firingAngle <= firingMinAgle && targetDist <= firingRange || testFire) {
				testFire = false;
                weaponGroup.BroadcastMessage("Trigger", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Explode(){
		// isExplode stays set, so Update does nothing more even if the object is re-enabled.
		isExplode = true;
		gameObject.SetActive (false);
		myTarget = null;
	}
	
}
