/*
 * Animates a crewman at the arresting wires. He takes the aircraft from AircraftEnter when he has
 * none, or any aircraft a listed wire has caught, and faces it every frame. Once a second,
 * SlowUpdate plays stop while a wire holds the aircraft, forward when that wire lets go, and left
 * when the target is within 50 units. AircraftExit for the same name resets him to idle and his
 * starting rotation.
 */
using UnityEngine;

public class SimCrewmanArrester : MonoBehaviour {
	
	public SimArresterWire[] wires;
	SimArresterWire caughtWire;
	
	public AnimationClip clipForward;
	public AnimationClip clipStop;
	public AnimationClip clipLeft;
	public AnimationClip clipIdle;
	
	public Transform tTarget;
	Transform t;
	Vector3 orgLocalEulerAngles;
	

	// Use this for initialization
	void Start () {
		t = transform;
		orgLocalEulerAngles = t.localEulerAngles;
		
		InvokeRepeating("SlowUpdate", 1, 1);
	}
	
	void SlowUpdate () {
		
		if(tTarget==null){
			// The loop does not break, so if several wires hold aircraft, the last one in the
			// array wins.
			foreach(SimArresterWire wire in wires){
				if(wire.tAircraft != null){
					caughtWire = wire;
					tTarget = wire.tAircraft;
					GetComponent<Animation>().clip = clipStop;
					GetComponent<Animation>().Play();
				}
			}
		}else{
			
			if(caughtWire!=null && caughtWire.tAircraft==null){
				caughtWire = null;
				GetComponent<Animation>().clip = clipForward;
				GetComponent<Animation>().Play();
			}
			
			float dist = Vector3.Distance(t.position, tTarget.position);
			// The name check keeps the left clip from restarting every second.
			if(dist<50 && GetComponent<Animation>().clip.name != clipLeft.name){
				GetComponent<Animation>().clip = clipLeft;
				GetComponent<Animation>().Play();
			}
		}
		
	}
	
	void Update () {
		
		if(tTarget){
			t.LookAt(tTarget);
		}
	}
	
	
	void AircraftEnter(Transform tAircraft) {
		if(tTarget != null)
			return;
			
		tTarget = tAircraft;
		GetComponent<Animation>().clip = clipForward;
		GetComponent<Animation>().Play();	
	}
	
	
	void AircraftExit(Transform tAircraft) {
		if(tTarget == null)
			return;
		// Matched by name; an exit for a different aircraft is ignored.
		if(tAircraft.name==tTarget.name){
			
			tTarget = null;
			caughtWire = null;
			
			t.localEulerAngles = orgLocalEulerAngles;
			
			GetComponent<Animation>().clip = clipIdle;
			GetComponent<Animation>().Play();
		}
		
	}
}
