using UnityEngine;
using FSACrossPlatform;

/// <summary>
/// Dogfight controller: lead aim, speed control, a ground-safety check, extra turning torque and a
/// repeating gun burst.
/// </summary>
public class DogFight_AI : MonoBehaviour {

	[HideInInspector]
	public Rigidbody
		myRigid;
	[HideInInspector]
	public GameObject
		weaponGroup;
	[HideInInspector]
	public SimAircraft aircraft;
	[HideInInspector]
	public SimAircraftControl control;																// the flight system of the aircraft
	[HideInInspector]
	public SimPlaneAutoPilot auto;

	public SimRadar simRadar;

	public Transform myTarget;
	Transform t;
	public Transform tAimPoint;

	public Transform tLooker;

	public Vector3 steering;
	public float targetDist;

	public float rollFactor = 1;
	public float pitFactor = 0.5f;
	public float ruddFactor = 0.5f;
	public float manuverFactor = 1, skillFactor = 1;                                             // slowly change
	float firingMinAgle = 3;
	public float _firingRange = 750;
	float minimumAGL = 1000, firingAngle = 5;
	float targetRangeMin = 250;
	
	public bool testFire;																			// if true, will test the firing
	public float inAileron, inElevator, inRudder;
	public float turnTorque = 7500;

	float vne_ms;

	public bool fireNow;
	Rigidbody tarRigid;																				//rigidbody of the target
	Vector3 vTurnTorque;
	bool isExplode;

	void Awake () {
		// Needs an ActionManager_AI two levels up, with simDamage and aircraft already set in its
		// Awake.
		myRigid = transform.parent.parent.GetComponent<ActionManager_AI>().simDamage.GetComponent<Rigidbody> ();
		aircraft = transform.parent.parent.GetComponent<ActionManager_AI>().aircraft;
		control = transform.parent.parent.GetComponent<ActionManager_AI>().aircraft.GetComponent<SimAircraftControl> ();
		auto = transform.parent.parent.GetComponent<ActionManager_AI>().aircraft.GetComponent<SimPlaneAutoPilot> ();
		vne_ms = aircraft.topSpeed_ms * 0.9f;
	}

	void Start () {
		t = transform;

		tAimPoint = new GameObject().transform;
		tAimPoint.name = "tAimPoint";
		tAimPoint.parent = t;
		tAimPoint.localPosition = Vector3.zero;

		tLooker = new GameObject ().transform;
		tLooker.parent = t;
		tLooker.name = "tLooker";
		tLooker.localPosition = Vector3.zero;

		//if the skill factor is zero, choose a random skill value up to 1
		if (skillFactor == 0) {
			skillFactor = Random.Range(0.55f, 0.9f);
		}
		// The random shift of -0.2 to +0.1 is always applied, so one set skill gives different
		// pilots.
		skillFactor = skillFactor + Random.Range (-0.2f, 0.1f);
		minimumAGL = 5500 - (skillFactor*5000);
	}

	void OnDestroy () {
		Destroy (tAimPoint.gameObject);
	}

	void OnEnable() {
		weaponGroup = myRigid.gameObject.GetComponentInChildren<WeaponsManager>().gameObject;

		// Higher skill flies lower: skill 1 gives 500 m, skill 0.5 gives 3000 m.
		minimumAGL = 5500 - (skillFactor*5000);

		// Guns converge at the firing range, so bullets meet where firing starts.
		myRigid.BroadcastMessage("_SetGunConvergence", _firingRange);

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
		CancelInvoke ("FireNow");
		fireNow = false;

		//set the autopilot
		auto.enableElevatorControl = true;                  // enable pitch mode
		auto.enableAileronControl = true;                   // enable roll mode

		auto.enable_AutoThrottle = true;                    //enable autothrottle

		SendMessageUpwards ("OnActionTrackCompleted", SendMessageOptions.DontRequireReceiver);           //send the onactiontrackcomplete 
	}

	void RadarUpdate() {
		if (myTarget == null) {
			SendMessageUpwards("DisableAttackMode");
		} else if (myTarget.name.ToLower().Contains("downed")) {
			myTarget = null;
			SendMessageUpwards("DisableAttackMode");
		} else if (myTarget.parent != null && myTarget.parent.name.ToLower().Contains("downed")) {
			myTarget = null;
			SendMessageUpwards("DisableAttackMode");
		}
	}

	void Update () {
		// In a dive, backs off when the height is below the distance flown at that pitch in about
		// 10 s. Example: -45° at 200 m/s needs 1000 m.
		if (aircraft.pitchAngle < 0 && aircraft.altitudeAGL < -aircraft.pitchAngle / 90 * aircraft.fwdAirspeed * 10) {		// pulling out of the dive
			SendMessageUpwards("AGLTooLow", SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (aircraft.altitudeAGL < minimumAGL) {
			// Below minimumAGL, a bank past 100° either way counts as inverted, and the attack is
			// handed back.
			if (aircraft.bankAngle < -100 || aircraft.bankAngle > 100) {
				SendMessageUpwards("AGLTooLow", SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
		if (myTarget != null && !isExplode) {
			targetDist = Vector3.Distance (t.position, myTarget.position);

			if (myTarget.name == "AimSpot") {
				tarRigid = myTarget.parent.GetComponent<Rigidbody> ();
			} else {
				tarRigid = myTarget.GetComponent<Rigidbody> ();
			}

			if ( tarRigid != null) {
				float timeTotal = 0;
				timeTotal = targetDist / Global.bulletVelocity;

				// Adding sin(time) swings the lead time by ±1 s, so the aim wanders around the
				// true lead point.
				tAimPoint.position = myTarget.position + ((tarRigid.velocity - aircraft.myRigid.velocity) * (timeTotal + Mathf.Sin(Time.time)));

				if (aircraft.fwdAirspeed >= vne_ms) {
					// Near the speed limit, zero set speed makes the autothrottle shed speed.
					auto.setAirSpeed = 0;																		// Lose Speed
					SendMessageUpwards("AGLTooLow", SendMessageOptions.DontRequireReceiver);
				} else if (targetDist <= _firingRange / 2) {
					auto.setAirSpeed = Mathf.Max (tarRigid.velocity.magnitude, aircraft.stallSpeed);			// In Range, match enemy speed
				} else {
					auto.setAirSpeed = vne_ms;																	// Catch Up
				}
			} else {
				tAimPoint.position = myTarget.position;
				auto.setAirSpeed = aircraft.topSpeed_ms;
			}

			tLooker.LookAt (tAimPoint);

			steering = t.InverseTransformPoint (tAimPoint.position);

			if (targetDist <= targetRangeMin && steering.y < -10) {																	// close, focus on X axis steering, pull up?
				// Close in with the target well below, the pitch input is flipped to pull up, not
				// dive into it.
				steering = new Vector3 (steering.x, -steering.y, steering.z);
			}

			// Pitch and yaw torque from the steering offset; it is only applied beyond
			// targetRangeMin.
			vTurnTorque = new Vector3(-steering.y, steering.x, 0);

			float maneverRatio = Mathf.Min(Mathf.Max (_firingRange * 2 / targetDist, 1), 1.5f);           //the lesser the targetDist, the bigger the manuverfactor
			manuverFactor = Mathf.Lerp(manuverFactor, maneverRatio, Time.deltaTime * skillFactor);		//time to slowly catch up

			//roll control input
			inAileron = steering.x * manuverFactor * skillFactor * rollFactor / targetDist; // divide by targetDist so it's not so sensitive close up
			control.inputAil = inAileron;

			//pitch control input
			inElevator = -(steering.y * manuverFactor * skillFactor * pitFactor) / targetDist;
			control.inputEle = Mathf.Max(Mathf.Min(inElevator, 1.5f * skillFactor), -1.5f * skillFactor);     // (need to maximize elevation power to climb)

			inRudder = inAileron * ruddFactor;
			control.inputRud = inRudder;
			
			firingAngle = Vector3.Angle(tLooker.forward, t.forward);

			if (firingAngle <= firingMinAgle && targetDist <= _firingRange || testFire) {
				testFire = false;
				if (!fireNow) {
					fireNow = true;
					// Only one FireNow chain runs at a time; it repeats every 0.025 s while
					// fireNow holds.
					if (!IsInvoking ("FireNow")) {
						Invoke ("FireNow", 0);
					}
				}
			} else {
				fireNow = false;
			}

			if (targetDist > targetRangeMin) {
				myRigid.AddRelativeTorque(vTurnTorque.normalized * turnTorque * skillFactor);
			}
		}
	}

	void FireNow () {
		weaponGroup.BroadcastMessage("Trigger", SendMessageOptions.DontRequireReceiver);
		if (fireNow) {
			Invoke("FireNow", 0.025f);	// if fire now is true after trigger is slected, fire again in .025 seconds
		}
	}

	void Explode(){
		isExplode = true;
		gameObject.SetActive (false);
		myTarget = null;
	}
}
