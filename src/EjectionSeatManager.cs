/*
 * Ejects one seat of an aircraft by spawning the pilot prefab that runs EjectionPilotController.
 * EjectNow locks pilot input, optionally opens the bomb bay and lowers the gear, announces the
 * ejection, then waits one second plus delayTime. After the wait it does the rest once, guarded by
 * isEjected. It swaps models, sends messages, spawns the seat with the aircraft's velocity while
 * ignoring the aircraft's listed colliders, and renames the aircraft as downed. For the local
 * front-seat player it also switches camera, broadcasts PlayerEjected and saves an eject count.
 * Start wires the parent object to the touch controller after ten seconds for local pilots.
 */
using UnityEngine;
using System.Collections;

public class EjectionSeatManager : MonoBehaviour {
	
	private Transform t;
	public GameObject flightENV;
	public SimAircraftControl aircraftControl;
	public Rigidbody platformRigid;
	
	public GameObject[] gos_to_disable;
	public GameObject[] gos_to_enable;
	public GameObject prefab_ejection_seat;
	
	public bool test;
	public bool isEjected;
	
	public bool isRemote;
	public bool isAI;
	public bool isRearSeat;
	public float delayTime;

	public GameObject goEjectCanopy;
	
	public AnimationMixer animationMixer;
	public bool autoOpenBombBay;
	public bool autoGearDown;
	public SimLandingGear simLandingGear;
	
	
	public EjectionSeatManager(){
	}
	
	/// <summary>
	/// Marks this seat as AI; later this skips the camera, stats and Explode hiding, and makes the
	/// spawned pilot remote.
	/// </summary>
	private void SetAIAircraft(){
		isAI = true;
	}
	
	private void Start(){
		
		t = transform;
		
		flightENV = GameObject.FindGameObjectWithTag("FlightEnvironment");

		if (isRemote || isAI){
			return;
		}
		
		// The ten-second delay defers the lookup of the touch controller.
		Invoke("SlowStart",10);
	}
	
	
	
	private void SlowStart(){
		AdvancedTouchControlController atc = FindObjectOfType<AdvancedTouchControlController>();
		if (atc){
			atc.goEject = t.parent.gameObject;
		}
	}
	
	
	// throttle down for single eject only
	private void DisableAircraftControl(){
		// After ejection this does nothing. The zero-throttle step is scheduled only if throttle
		// input was still enabled, and both inputs are locked right away.
		if (!isEjected && aircraftControl != null){
			if (aircraftControl.enableThrottleInput){
				Invoke("AutoThrottleDown",3);
			}
			aircraftControl.enableThrottleInput = false;
			aircraftControl.enablePilotInput = false;
		}
	}
	
	
	private IEnumerator Explode(){
        // Waiting zero seconds still defers the hiding to a later frame.
        yield return new WaitForSeconds(0);
		if (!isAI){
			foreach(GameObject go in gos_to_disable){
				go.SetActive(false);
			}
			if (goEjectCanopy){
				goEjectCanopy.SetActive(false);
			}
		}
	}
	
	
	private IEnumerator EjectNow(){
		DisableAircraftControl();
		
		if (animationMixer && autoOpenBombBay){
			animationMixer.BombBayOpen(true,2);
		}
		
		if (simLandingGear && autoGearDown && !simLandingGear.isGearDown){
			simLandingGear.BroadcastMessage("ToggleGear",SendMessageOptions.DontRequireReceiver);
		}
		
		if (platformRigid){
			// Maneuver Log, ac and radar blip ico
			platformRigid.gameObject.BroadcastMessage("AnnounceEject",SendMessageOptions.DontRequireReceiver);
		}
		
		// Total delay is 1 + delayTime, so a rear seat with delayTime 0.5 leaves after 1.5 s.
		yield return new WaitForSeconds(1);
		
		yield return new WaitForSeconds(delayTime);
		// No yield lies between this check and setting isEjected, so overlapping EjectNow runs
		// spawn only one seat.
		if (!isEjected){
			platformRigid.BroadcastMessage("PlayerBailed",SendMessageOptions.DontRequireReceiver);
			
			if (platformRigid){
				Debug.Log(platformRigid.name + " ejecting");
				platformRigid.gameObject.BroadcastMessage("PilotEjected",SendMessageOptions.DontRequireReceiver);
			}
			
			// avoid multiple EjectNow execution to spawn multiple same setup
			isEjected = true;
			
			if (!isRemote){
				SendMessageUpwards("PilotEjectNow",SendMessageOptions.DontRequireReceiver);
				
				if (!isAI){
					if (!isRearSeat){
						flightENV.BroadcastMessage("PlayerEjected");
					}
					
					GameObject.FindGameObjectWithTag("CamManager").GetComponent<CameraManager>().ActiveCamera(1);
						
					Global.tailCamMountDelayMode(false);
				}
			}
			
			foreach(GameObject go in gos_to_disable){
				go.SetActive(false);
			}
			foreach(GameObject go in gos_to_enable){
				go.SetActive(true);
			}
			
			if (goEjectCanopy){
				Invoke("EjectCanopy",0.25f);
			}
			
			// Spawned at this seat's pose; the copied velocity is applied by the controller's
			// SlowStart3 at 1.75 s.
			GameObject r = (GameObject) Instantiate(prefab_ejection_seat, transform.position, transform.rotation);

			// ignore collision during ejection
			AircraftMasterSetting ac = platformRigid.GetComponent<AircraftMasterSetting>();
			if (ac){
				foreach(Collider col in ac.collidersToIgnore){
					if (col != null && col.enabled){
						Physics.IgnoreCollision(r.GetComponent<Collider>(), col);
					}
				}
			}
			
			r.GetComponent<EjectionPilotController>().velocity = platformRigid.velocity;
			
			// AI ejections are flagged remote here and on the spawned pilot, so neither touches
			// the player's camera or landing spawn.
			if (isAI){
				isRemote = true;
			}
			// sync
			r.GetComponent<EjectionPilotController>().isRemote = isRemote;
			// Rear-seat pilots are always remote, so only the front seat drives the player camera
			// and landing.
			if (isRearSeat){
				r.GetComponent<EjectionPilotController>().isRemote = true;
			}
			
			// Parented so the pilot rides along with the aircraft until SlowStart3 unparents it.
			r.transform.parent = transform;
			r.transform.localEulerAngles = Vector3.zero;
			r.transform.localPosition = Vector3.zero;
			
			
			CreditEject();
			
			// Checking for the suffix keeps a second ejection from appending it again.
			if (!platformRigid.gameObject.name.Contains("downed")){
				platformRigid.gameObject.name = platformRigid.gameObject.name + "_downed";
			}
		}
	}
	
	
	/// <summary>
	/// Only the local front-seat player records the crashed aircraft name and increments the saved
	/// eject count.
	/// </summary>
	private void CreditEject(){
		if (!isRemote && !isAI && !isRearSeat){
			PlayerPrefs.SetString(GlobalKey.lastCrashAircraftName,Global.PlayerAircraftName);
			
			GlobalGameSession.my_Eject ++;
			
			GlobalGameSession.save();
		}
	}
	
	/// <summary>
	/// Throws the canopy with the same mass, forces and spin that the pilot controller uses for its
	/// own canopy.
	/// </summary>
	private void EjectCanopy(){
		goEjectCanopy.transform.parent = null;
		goEjectCanopy.SetActive(true);
		Rigidbody rigCanopy = goEjectCanopy.AddComponent<Rigidbody>();
		rigCanopy.velocity = platformRigid.velocity;
		rigCanopy.mass = 30;
		rigCanopy.drag = 1;
		rigCanopy.AddForce(t.up * 30000);
		rigCanopy.AddForce(-t.forward * 5000);
		rigCanopy.angularVelocity = new Vector3(40,0,0);
		goEjectCanopy.AddComponent<TimedDestroy>().timeOut = 20;
	}
	
	private void AutoThrottleDown(){
		aircraftControl.inputThrottle = 0;
	}
}
