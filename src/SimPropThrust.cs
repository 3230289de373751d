/*
 * Turns turbine engine RPM and power percent into a propeller thrust force. FixedUpdate applies
 * that force to the aircraft together with a roll torque proportional to thrust. Start caches
 * references, zeroes the torque in easy flight mode and, at full graphics detail, spawns a
 * contrail wired to this aircraft and engine. AI aircraft are driven only on the master client, so
 * other clients skip both the thrust calculation and the force.
 */
using UnityEngine;

public class SimPropThrust : MonoBehaviour {
	
	public SimAtmosphere atmosphere;
	
	public SimTurbineEngine turbineEngine;
	
	public SimAircraft aircraft;
	
	public float thrustForce;	// Newtons
	
	public float engineThrust;
	
	public float topspeed_kmh;
	
	public float enginePowerHP = 1200f;	//HP
	
	public float speed_limit_factor = 1.0f;
	
	public GameObject prefabContrail;
	
	Rigidbody aircraftRig;
	Transform t;
	
	float density;
	float efficency;

	float propEfficiencyConst = 0.004f;
	public float engineTorqueFactor = 0.25f;	// Torque
	
	// Use this for initialization
	void Start () {
		t = transform;
		aircraftRig = aircraft.myRigid;
		
		topspeed_kmh = aircraft.topSpeed_kmh;
		
		
		if(GlobalInput.easyFlightModel){
			// Easy mode removes the torque, so thrust no longer induces roll.
			engineTorqueFactor = 0f;
		}
		
		// The contrail is created only at the full graphics level, and it is placed at this
		// object's local origin.
		if(GlobalGraphics.simplifyGraphic == 0)
		{
			prefabContrail = Instantiate (Resources.Load ("MainPrefabs/Particles/contrail_prefab")) as GameObject;
			prefabContrail.transform.SetParent (t);
			prefabContrail.transform.localPosition = Vector3.zero;

			prefabContrail.GetComponent<ContrailControl> ().aircraft = aircraft;
			prefabContrail.GetComponent<ContrailControl> ().turbineEngine = turbineEngine;
			// Tells the contrail it belongs to a propeller engine rather than a jet.
			prefabContrail.GetComponent<ContrailControl> ().isPropEngine = true;
		}

	}
	
	public bool isAI = false;
	void SetAIAircraft () {
		isAI = true;
	}
	
	// Update is called once per frame
	void Update () {
		// On non-master clients an AI aircraft keeps its last thrustForce but never applies it.
		if(isAI && !PhotonNetwork.isMasterClient)
			return;
		
		// For example, 1000 RPM * 0.004 * 1200 HP * 1.0 percent = 4800 N.
		engineThrust = turbineEngine.engineRPM * propEfficiencyConst * enginePowerHP * turbineEngine.enginePercent; 
		thrustForce = engineThrust;
	}
	
	void FixedUpdate () {
		if(isAI && !PhotonNetwork.isMasterClient)
			return;
		// thrust
		aircraftRig.AddForceAtPosition (thrustForce * t.forward, t.position);
		
		// torque, to mimick the spinnig of the prop
		aircraftRig.AddRelativeTorque(new Vector3(0, 0, engineTorqueFactor * thrustForce));
	}
}
