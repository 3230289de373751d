/*
 * Turns the turbine engine's RPM into a thrust force and pushes the aircraft's rigidbody with it
 * at this object's position. Update computes the force and FixedUpdate applies whichever value
 * Update last stored.
 */
using UnityEngine;

public class SimJetThrust2 : MonoBehaviour {
	
	public SimAtmosphere atmosphere;
	
	public SimTurbineEngine turbineEngine;
	
	public SimAircraft aircraft;
	
	public float thrustForce;	// Newtons
	public float engineMILThrust_N = 33800;
	
	Rigidbody aircraftRig;
	Transform t;
	
	float engineMaxRPM;
	
	// Use this for initialization
	void Start () {
		t = transform;
		aircraftRig = aircraft.myRigid;
		
		// Cached once, so it must be nonzero before Update divides by it.
		engineMaxRPM = turbineEngine.engineMaxRPM;
	}
	
	// Update is called once per frame
	void Update () {
		// Thrust scales with the RPM fraction and with air density. For example, at half of max
		// RPM and a density of 1.0 the force is 0.5 * 33800 * 1.0 = 16900 N.
		thrustForce = (turbineEngine.engineRPM/engineMaxRPM) * engineMILThrust_N * atmosphere.density;
	}
	
	void FixedUpdate () {
		// The push acts along this transform's forward axis at its world position. Placing it off
		// the centre of mass also turns the aircraft.
		aircraftRig.AddForceAtPosition (thrustForce * t.forward, t.position);
	}
}
