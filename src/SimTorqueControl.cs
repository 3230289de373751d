/*
 * Each physics step eases a pitch torque toward elevator input times forward airspeed times a
 * factor and applies it about the rigidbody's local x axis.
 */
using UnityEngine;

public class SimTorqueControl : MonoBehaviour {

	public SimAircraftControl aircraftControl;
	public SimAircraft aircraft;

	Rigidbody aircraft_rig;

	public float elevatorTorque;
	public float elevatorTorqueFactor = 100;
	public float elevatorTorqueSmooth = 0.5f;

	// Use this for initialization
	void Start () {
		aircraft_rig = aircraft.myRigid;
	}
	
	void FixedUpdate () {
		// The easing makes torque lag behind stick changes.
		elevatorTorque = Mathf.Lerp (elevatorTorque, aircraftControl.inputEle * aircraft.fwdAirspeed * elevatorTorqueFactor, Time.fixedDeltaTime * elevatorTorqueSmooth);

		aircraft_rig.AddRelativeTorque (new Vector3 (elevatorTorque, 0, 0));
	}
}
