/*
 * Each frame computes a thrust force from engine RPM, throttle percent and an altitude-adjusted
 * density; each physics step applies it to the aircraft's rigidbody along this object's forward
 * axis at its position.
 */
using UnityEngine;

public class SimJetThrust : MonoBehaviour {

	public SimAtmosphere atmosphere;
	public SimTurbineEngine turbineEngine;
	public SimAircraft aircraft;
	public float thrustForce;
	public float engineThrust;
	public GameObject prefabContrail;
	public float RPM_Thurst_Ratio = 1f;
	public float AfterBurnerThrust = 29410f;

	Rigidbody aircraftRig;
	Transform t;
	float density;
	float efficency;

	void Start () {
		t = transform;
		aircraftRig = aircraft.myRigid;
		// A contrail is spawned only at graphics setting 0, parented here so it follows the
		// exhaust.
		if (GlobalGraphics.simplifyGraphic == 0) {
			prefabContrail = Instantiate (Resources.Load ("MainPrefabs/Particles/contrail_prefab")) as GameObject;
			prefabContrail.transform.SetParent (t);
			prefabContrail.transform.localPosition = Vector3.zero;
			prefabContrail.GetComponent<ContrailControl> ().aircraft = aircraft;
			prefabContrail.GetComponent<ContrailControl> ().turbineEngine = turbineEngine;
		}
	}

	void Update() {
		// Adds up to 0.2 to density, reached at altitude 4000; altitude 2000 adds 0.1.
		efficency = Mathf.Min (aircraft.altitude / 20000, 0.2f);
		density = atmosphere.density + efficency;
		engineThrust = turbineEngine.engineRPM * RPM_Thurst_Ratio * turbineEngine.enginePercent;
		if (turbineEngine.afterBurner) {
			thrustForce = (engineThrust + AfterBurnerThrust) * density;
		} else {
			thrustForce = (engineThrust * density);
		}
	}
	void FixedUpdate () {
		aircraftRig.AddForceAtPosition (thrustForce * t.forward, t.position);
	}
}
