/*
 * Animates a deck crewman tied to one catapult. AircraftEnter and AircraftExit set and clear
 * tTarget, and Update turns him toward it. Once a second, SlowUpdate compares the catapult's mode
 * with the last one seen. On a change it sends a PlayAni message upward with shooterID, choosing
 * the clip for the new mode while a target is present, or idle otherwise. The remote methods
 * restart a clip only when the id matches shooterID.
 */
using UnityEngine;

public class SimCrewManShooter : MonoBehaviour {
	public int mySide = 1;
	public int shooterID;
	
	public SimCatapult catapult;
	Transform t;
	
	public Transform tTarget;
	Vector3 orgLocalEulerAngles;
	
	public AnimationClip clipForward;
	public AnimationClip clipStop;
	public AnimationClip clipMaxPower;
	public AnimationClip clipLaunch;
	public AnimationClip clipIdle;
	
	/// <summary>
	/// Starting at Launch means the first SlowUpdate, with the catapult at Idle, counts as a change
	/// and clears the target.
	/// </summary>
	SimCatapult.CatMode prevCatmode = SimCatapult.CatMode.Launch;

	// Use this for initialization
	void Start () {
		t = transform;
		orgLocalEulerAngles = t.localEulerAngles;
		GetComponent<Animation>().clip = clipIdle;
		GetComponent<Animation>().Play();
		
		InvokeRepeating("SlowUpdate", 3, 1);
	}
	
	void SlowUpdate () {
		// catMode 0 is Idle. Going from Launch to Idle means the aircraft has been released, so
		// the crewman drops it.
		if( catapult.catMode==0 && prevCatmode==SimCatapult.CatMode.Launch){
			tTarget = null;
		}
		
		if(catapult.catMode!=prevCatmode){
			prevCatmode = catapult.catMode;
			if(tTarget!=null){
				// Align has no case, so no message is sent for it.
				switch(catapult.catMode){
					case SimCatapult.CatMode.Idle:
						SendMessageUpwards("PlayAniForward", shooterID);
						break;
					case SimCatapult.CatMode.Attach:
						SendMessageUpwards("PlayAniStop", shooterID);
						break;
					case SimCatapult.CatMode.Rampup:
						SendMessageUpwards("PlayAniMax", shooterID);
						break;
					case SimCatapult.CatMode.Launch:
						SendMessageUpwards("PlayAniLaunch", shooterID);
						break;
				}
			}else{
				SendMessageUpwards("PlayAniIdle", shooterID);
			}
			
		}
		
	}
	
	void remotePlayAniIdle(int id){
		if(id!=shooterID) return;
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipIdle;
		GetComponent<Animation>().Play();
	}
	
	void remotePlayAniForward(int id) {
		if(id!=shooterID) return;
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipForward;
		GetComponent<Animation>().Play();
	}
	
	void remotePlayAniStop(int id){
		if(id!=shooterID) return;
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipStop;
		GetComponent<Animation>().Play();
	}
	
	void remotePlayAniMax(int id){
		if(id!=shooterID) return;
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipMaxPower;
		GetComponent<Animation>().Play();
	}
	
	void remotePlayAniLaunch(int id){
		if(id!=shooterID) return;
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().clip = clipLaunch;
		GetComponent<Animation>().Play();
	}
	
	void Update () {
		// During Launch he keeps his last facing; with no target he returns to his starting
		// rotation.
		if(tTarget != null && catapult.catMode!=SimCatapult.CatMode.Launch){
			t.LookAt(tTarget);
		}else if(tTarget == null){
			t.localEulerAngles = orgLocalEulerAngles;
		}
	}
	
	void AircraftEnter(Transform tAircraft) {
		// A Player-tagged aircraft always replaces the target; an Aircraft-tagged one only when
		// none is set.
		if ( tAircraft.tag=="Player" || ( tAircraft.tag=="Aircraft" && tTarget==null)  ){
			tTarget = tAircraft;
			GetComponent<Animation>().clip = clipForward;
			GetComponent<Animation>().Play();
		}
	}
	
	
	void AircraftExit(Transform tAircraft) {
		// Matched by name, not by reference.
		if(tTarget!=null && tAircraft.name==tTarget.name){
			GetComponent<Animation>().clip = clipIdle;
				GetComponent<Animation>().Play();
			tTarget = null;
		}
		
	}
}
