/*
 * Runs one catapult as a state machine over CatMode. A Player-tagged aircraft with SimCatapultData
 * entering the trigger is snapped over the catapult (Idle to Align), then blocked with steering
 * disabled (Attach). After attachDelay seconds it moves to Rampup, and a MaxPower message moves it
 * to Launch. From Rampup on, FixedUpdate pulls the aircraft toward tPuller until it is within 10
 * units, then frees it. Door, sound and crew cues go out by SendMessageUpwards with catID, and the
 * remote methods act only on a matching id.
 */
using UnityEngine;

public class SimCatapult : MonoBehaviour {
	
	public int catID;
	public float launchForce = 50000;
	public float alignSense = 3;
	public Rigidbody rigShip;
	public enum CatMode {Idle, Align, Attach, Rampup, Launch};
	public CatMode catMode;
	public CatMode prevCatMode;
	
	public Transform tAircraft;
	public Transform tPuller;
	
	public float dist;
	public float pullerDist;
	Transform t;
	
	public string blastDoorAniName = "blast_door_3";
	
	SimCatapultData catapultData;
	
	public SimCarrierAniMixer carrierAnimationMixer;
	
	public GameObject blocker;
	
	public float attachDelay = 10.0f;
	
	ChatVik chatAgent;
	
	// Use this for initialization
	void Start () {
	
		t = transform;
		
		blocker.SetActive(false);
		
		chatAgent = GameObject.FindObjectOfType<ChatVik>();
	}
	
	void FixedUpdate () {
	
		if(tAircraft){
			// Locks the aircraft's yaw to the catapult every physics step while it is tracked.
			tAircraft.eulerAngles = new Vector3(tAircraft.eulerAngles.x, t.eulerAngles.y, tAircraft.eulerAngles.z);
			
			
			if(catMode==CatMode.Rampup || catMode== CatMode.Launch){
				pullerDist = Vector3.Distance(tAircraft.position, tPuller.position);
		
				
				
				if(pullerDist>10){
					tPuller.LookAt(tAircraft);
					// After LookAt, -forward points from the aircraft toward tPuller, so this
					// force drags the aircraft along the track.
					tAircraft.GetComponent<Rigidbody>().AddForce(-tPuller.forward*launchForce);
				}else{
					pullerDist = 0;
					dist = 0;
					// Within 10 units the aircraft is released: steering is returned and the
					// catapult goes back to Idle.
					tAircraft.BroadcastMessage("EnableSteering", SendMessageOptions.DontRequireReceiver);
					tAircraft = null;
					catMode = CatMode.Idle;
					
					SendMessageUpwards("CatapultBlastDoor_Lower", catID);
					
				}
				// Returning here leaves prevCatMode at the value it had before Rampup.
				return;
			}else if(catMode==CatMode.Idle){
				// Idle moves the aircraft onto the catapult's x and z but keeps its height.
				tAircraft.position = new Vector3(t.position.x, tAircraft.position.y, t.position.z);
				catMode = CatMode.Align;
			}else if(catMode==CatMode.Align){

				blocker.SetActive(true);
				// Attach is entered in the same step, so later FixedUpdates skip the Align branch
				// and AttachNow is not scheduled twice.
				Invoke("AttachNow", 0);
				catMode = CatMode.Attach;
				tAircraft.BroadcastMessage("DisableSteering", SendMessageOptions.DontRequireReceiver);
			}
				
		}else{
			catMode = CatMode.Idle;
			// Lowers the doors only on the transition into Idle, not on every empty physics step.
			if(prevCatMode!=catMode){
				SendMessageUpwards("CatapultBlastDoor_Lower", catID);
					
				Debug.Log(Time.time);
			}
		}
		prevCatMode = catMode;
		
		
	}
	
	void AttachNow(){
		Debug.Log("Catapult Attaching");
		
		
		chatAgent.AddMessage("IDLE your throttle!");
		
		// AttachDone fires after attachDelay seconds and moves the catapult to Rampup.
		Invoke("AttachDone", attachDelay);
		SendMessageUpwards("CatapultBlastDoor_Raise", catID);
	}
	
	void AttachDone(){
		Debug.Log("======== Catapult Attach Done, Rampup!");
		
		chatAgent.AddMessage("MAX POWER!");
		catMode = CatMode.Rampup;
	}
	
	void MaxPower(){
		if(catMode == CatMode.Rampup){
			catMode = CatMode.Launch;
			// Integer Random.Range gives a whole 3 to 6 second wait; MaxPower is ignored outside
			// Rampup.
			Invoke("Launch", Random.Range(3,7));
		}
	}
	
	void Launch(){
		blocker.SetActive(false);
		tAircraft.BroadcastMessage("CatapultLaunchSoundPlay");
		SendMessageUpwards("CatapultLaunchSoundPlay", catID);
		
		
	}
	
	void remoteCatapultLaunchSoundPlay(int catid){
		if(catid==catID){
			GetComponent<AudioSource>().Play();
		}
	}
	
	void remoteCatapultBlastDoor_Raise(int catid){
		if(catid==catID){
			// Raising runs the door clip forward at speed 2; lowering runs it backward at speed 1.
			carrierAnimationMixer.PlayAnimationToggle(blastDoorAniName, 2, false);
		}
		
	}
	
	void remoteCatapultBlastDoor_Lower(int catid){
		if(catid==catID){
			carrierAnimationMixer.PlayAnimationToggle(blastDoorAniName, 1, true);
		}
		
	}
	
	void OnTriggerEnter(Collider other) {

		if(other.tag == "Player"){
			Transform o = other.transform;
			
			catapultData = o.GetComponent<SimCatapultData>();
			if(catapultData){
				launchForce = catapultData.launchForce;
				// Moves the blocker along z to the distance that suits this aircraft.
				blocker.transform.localPosition = new Vector3(blocker.transform.localPosition.x, blocker.transform.localPosition.y, catapultData.blocker_Z_dist);
				tAircraft = o;
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		
		if( other.tag == "Player" ){
			// During Launch the aircraft stays tracked after leaving the trigger, so the pull can
			// finish.
			if(catMode!=CatMode.Launch)
				tAircraft = null;
		}
	}
}
