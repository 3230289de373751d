/*
 * Holds the central flight state of one aircraft. FixedUpdate reads the rigidbody to derive air
 * and ground velocities (with wind eased in), forward and indicated airspeed, altitude above the
 * sea-level object, and vertical speed. Update sets body drag from air density, gear, airbrake and
 * the altitude factor, eases angular drag according to stall state, and finds the sea-level object
 * and the height above ground. Other components read these public fields and write the coefficient
 * offsets and drag altitude factor back into it.
 */
using UnityEngine;

public class SimAircraft : MonoBehaviour {

	public bool isAI = false;

	public bool isHeli = false;

	public float stallSpeed = 88f;

	public float topSpeed_kmh = 200f;
	public float topSpeed_ms = 120f;
	public float serviceCeiling_meter = 10000f;

	public float airfoil_G_limit = 12f;

	public float dragAltitudeFactor = 1f;
	public float bodyDragCo = 42f;

	public Rigidbody myRigid;
	public Transform transformCG;

	public Vector3 vWind = Vector3.zero;

	public float airfoils_cl_offset;
	public float airfoils_cd_offset;
	
	public Vector3 vFuseAirSpeed;
	public Vector3 vFuseAirspeedLocal;
	public Vector3 vFuseGndSpeed;
	public Vector3 vFuseGndSpeedLocal;
	public Vector3 vFuseAngular;
	public Vector3 vFuseAngularLocal;
	public float fwdAirspeed;
	public float fwdIndicatedAirspeed;
	public float upAirspeed;
	public float fwdGndspeed;

	public float verticalSpeed;

	public float altitude;
	public float altitudeAGL;
	public LayerMask terrainLayer;

	public float bankAngle;
	public float pitchAngle;

	public string seaLevelTag = "SeaLevel";
	public float landingGearDrag_coef = 0.025f;
	public float AirbrakeDrag_coef = 0.05f;

	public SimLandingGear simLandingGear;
	public SimAutoAirBrake simAutoAirbrake;

	Transform t;
	Transform tSeaLevel;

	public RaycastHit hitGND;

	private float prevAltitude;

	Vector3 savedMyVelocity;

	private float prevHeading;


	float airDensity = 1f;

	void SetAIAircraft(){
		isAI = true;
	}

	void Awake(){

		// Any inspector value of topSpeed_ms is overwritten here, so only topSpeed_kmh matters.
		topSpeed_ms = topSpeed_kmh * 0.277778f; // km/h to m/s

		if (GlobalInput.easyFlightModel) {
		
			// Easy mode raises the G limit by half, e.g. 12 to 18; SimAirfoil reads it in its
			// Start to set its force limit.
			airfoil_G_limit = airfoil_G_limit * 1.5f;

		}

	}

	void Start () {

		serviceCeiling_meter = serviceCeiling_meter;
		atm = GetComponent<SimAtmosphere>();

		t = transform;

		// These are GlobalInput settings rather than per-aircraft ones; easy-mode and AI aircraft
		// also get a fixed angular drag of 3.5.
		if (!GlobalInput.easyFlightModel && !isAI) {

			GlobalInput.heliStabConstant = 20f;

		} else {

			GlobalInput.jetEngineStartTimeFactor = 2f;

			myRigid.angularDrag = 3.5f;

		}
		
	}

	/// <summary>
	/// The velocity is saved before freezing so GameResume can restore it after lifting the
	/// constraints; GameRestart zeroes the saved value, so a later resume restores no motion.
	/// </summary>
	void GamePause (){

		savedMyVelocity = myRigid.velocity;

		myRigid.constraints = RigidbodyConstraints.FreezeAll;

	}

	void GameResume (){

		myRigid.constraints = RigidbodyConstraints.None;

		myRigid.velocity = savedMyVelocity;

	}

	void GameRestart (){

		savedMyVelocity = Vector3.zero;

		myRigid.velocity = savedMyVelocity;

	}
	
	void SetWind (Vector3 wind) {
		
		vWind = wind;
		
	}

	void FixedUpdate () {
		
		vFuseAngular = myRigid.angularVelocity;
		vFuseAngularLocal = t.InverseTransformDirection(vFuseAngular);
		vFuseGndSpeed = myRigid.velocity;
		vW = Vector3.Lerp(vW, vWind, Time.deltaTime * 0.5f); // Some lag for wind to fade in
		// The eased wind vW is added to body velocity to form the airspeed vector; vWind is only
		// the target that SetWind sets.
		vFuseAirSpeed = myRigid.velocity + vW;
		vFuseAirspeedLocal = t.InverseTransformDirection(vFuseAirSpeed);
		vFuseGndSpeedLocal = t.InverseTransformDirection(vFuseGndSpeed);
		
		// Backward and downward components clamp to zero, so flying tail-first gives 0 forward
		// airspeed.
		fwdAirspeed = Mathf.Max(vFuseAirspeedLocal.z, 0f);
		// Scales airspeed by density minus 0.225, floored at zero; SimAtmosphere gives about 1.224
		// at sea level, so the factor is near 1 there and falls with altitude.
		fwdIndicatedAirspeed = fwdAirspeed * Mathf.Max(atm.density - 0.225f, 0f);
		upAirspeed = Mathf.Max(vFuseAirspeedLocal.y, 0f);
		
		fwdGndspeed = vFuseGndSpeedLocal.z;
		
		// Altitude keeps its last value until Update has found the sea-level object by tag.
		if(tSeaLevel){
			altitude = t.position.y - tSeaLevel.position.y;
		}

		// Finite difference per physics step: climbing 0.2 m in a 0.02 s step gives 10 m/s.
		verticalSpeed = (altitude - prevAltitude) / Time.deltaTime;
		prevAltitude = altitude;

	}

	/// <summary>
	/// SimAirfoil calls this when a wing is destroyed, or disabled on a rigidbody named "downed";
	/// from then on Update holds angular drag at zero.
	/// </summary>
	public void AircraftInStable(){
		aircraftInstable = true;
	}

	public bool aircraftInstable;

	Vector3 vW ;

	SimAtmosphere atm;

	public SimAirfoil alphaProbe;
	public float alpha;
	public float maxAOA = 10f;
	
	void Update () {
		
		float gearDrag = 0f;
		if (simLandingGear != null) {
			if(simLandingGear.isGearDown){
				gearDrag = landingGearDrag_coef / 2f;
			}else{
				gearDrag = 0f;
			}
		}

		float airbrakeDrag = 0f;
		if (simAutoAirbrake != null) {
			if(simAutoAirbrake.AirbrakeDeploy){
				airbrakeDrag = AirbrakeDrag_coef;
			}else{
				airbrakeDrag = 0f;
			}
		}

		// Above the service ceiling density is raised: 1000 m over adds 1000^1.15 × 0.001 ≈ 2.8,
		// which sharply increases body drag.
		if (altitude <= serviceCeiling_meter) {
			airDensity = atm.density;
		}else{
			airDensity = atm.density + (Mathf.Pow(altitude - serviceCeiling_meter,1.15f) * 0.001f);
		}

		// Drag eases toward its target instead of jumping; gear adds half its coefficient; the
		// altitude factor (SimAircraftDragPerformance) scales it.
		myRigid.drag = Mathf.Lerp(myRigid.drag, (bodyDragCo + gearDrag + airbrakeDrag) * (airDensity) * dragAltitudeFactor, Time.deltaTime * 4.0f);
		
		if (transformCG)
			myRigid.centerOfMass = transformCG.localPosition;

		// Euler angles run 0–360, so values above 180 are shifted to negative, e.g. 350° becomes
		// −10°; pitch is also negated so nose-up reads positive.
		float ang = t.eulerAngles.z;
		if (ang > 180f)
			ang -= 360f;
		bankAngle = ang; 
		
		ang = t.eulerAngles.x;
		if (ang > 180f)
			ang -= 360f;
		pitchAngle = -ang;
		
		// Angular drag eases toward a target at rate 4 per second (1 for the easy-mode normal
		// value). Low targets while stalled let the aircraft rotate freely, with a higher stalled
		// target near the ground (AGL up to 20 m, or 50 m in easy mode). Easy mode also counts
		// indicated airspeed below stallSpeed as a stall. AI aircraft and helicopters keep their
		// angular drag unchanged.
		if (aircraftInstable) {
			myRigid.angularDrag = 0f;
		} else if (!GlobalInput.easyFlightModel && !isHeli && !isAI) {

			if(alphaProbe) alpha = alphaProbe.alpha;

			TextStallController.show = alpha >= maxAOA;
			if(alpha >= maxAOA){
			
				if(altitudeAGL > 20f){
					myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 0.25f, Time.deltaTime * 4.0f);
				}else{
					myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 0.75f, Time.deltaTime * 4.0f);
				}
				
			}else{

				myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 1.5f, Time.deltaTime * 4.0f);

			}
			
		} else if (GlobalInput.easyFlightModel && !isHeli && !isAI) {

			if(alphaProbe) alpha = alphaProbe.alpha;

			TextStallController.show = fwdIndicatedAirspeed < stallSpeed || alpha >= maxAOA;
			if(fwdIndicatedAirspeed < stallSpeed || alpha >= maxAOA){

				if(altitudeAGL > 50f){
					myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 0.5f, Time.deltaTime * 4.0f);
				}else{
					myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 1.0f, Time.deltaTime * 4.0f);
				}

			} else {
			
				myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 2.0f, Time.deltaTime * 1.0f);
			
			}

		}
		
		if (!tSeaLevel) {

			GameObject gotSeaLevel = GameObject.FindGameObjectWithTag (seaLevelTag);
			
			if (gotSeaLevel) {
				tSeaLevel = gotSeaLevel.transform;
			}
		} else {
			
			// The mask covers layers 4 and 8; if nothing is hit within 50 km, altitudeAGL keeps
			// its previous value.
			if(Physics.Raycast(t.position, Vector3.down, out hitGND, 50000f, 1 << 4 | 1 << 8)){

				altitudeAGL = hitGND.distance;
				
			}
			
		}
	}

}
