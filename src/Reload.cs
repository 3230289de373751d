/*
 * A trigger zone for rearming. Objects tagged Aircraft are reloaded and repaired both when they
 * enter and when they leave. The player gets reload, repair and refuel once per entry while inside
 * and moving slower than maxReloadSpeed, but only on side mySide and not when flying the aa type.
 */
using UnityEngine;

public class Reload : MonoBehaviour {

	public int mySide = 1;
	public float maxReloadSpeed = 1;

	public bool activeRepair = true;
	public bool activeReload = true;
	public bool activeRefuel = true;

	private GameObject FlightEnv;

	public bool isReloaded = false;

	void Start () {

		FlightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}

	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player" || other.tag == "Aircraft") {

			// Clearing isReloaded on entry lets the stay branch serve the player again. The flag
			// is one field shared by every collider in the zone.
			isReloaded = false;
			
			//Open ReLoad canopy
			other.BroadcastMessage("OpenCanopy", SendMessageOptions.DontRequireReceiver);

			if(other.tag == "Aircraft") {
				 
			 	if(activeReload)
			 		other.BroadcastMessage("ReLoad");
			 	if(activeRepair)
			 		other.BroadcastMessage("RePair");
			 }

		}

	}
	
	
	void OnTriggerExit (Collider other) {
	
		if(other.tag == "Player" || other.tag == "Aircraft") {
			
			//Close ReLoad canopy
			other.BroadcastMessage("CloseCanopy", SendMessageOptions.DontRequireReceiver);

			if(other.tag == "Aircraft") {

			 	if(activeReload)
			 		other.BroadcastMessage("ReLoad");
			 	if(activeRepair)
			 		other.BroadcastMessage("RePair");
			 }
		}
	
	}


	
	/// <summary>
	/// Runs on each physics step while a collider remains inside, so the canopy is reopened on
	/// every step.
	/// </summary>
	void OnTriggerStay (Collider other) {
	
		if(other.tag == "Player") {
		
			other.BroadcastMessage("OpenCanopy", SendMessageOptions.DontRequireReceiver);
			
			if(Global.playerSide != mySide) return;
			if(Global.PlayerAircraftType == AircraftInfo.AircraftType.aa.ToString()) return; //No reload for Human controlled AA
			
			Rigidbody rbody = other.GetComponent<Rigidbody>();
			
			if(rbody != null) {
				
				// For example, with maxReloadSpeed 1, an aircraft rolling at 0.8 is served, then
				// isReloaded blocks repeats until the next entry.
				if(rbody.velocity.magnitude < maxReloadSpeed &&  !isReloaded) {
					isReloaded = true;
					if(activeReload)
						other.BroadcastMessage("ReLoad");
					if(activeRepair)
						other.BroadcastMessage("RePair");
			 		if(activeRefuel)
						other.BroadcastMessage("ReFuel", SendMessageOptions.DontRequireReceiver);

					// When connected, the network messages are sent up the hierarchy so the
					// networked copy is updated too.
					if(PhotonNetwork.connected) {
						if(activeReload)
							other.SendMessageUpwards("ReloadNetwork");
						if(activeRepair)
							other.SendMessageUpwards("RepairNetwork");
					}
					
					FlightEnv.BroadcastMessage("showText", "Reloaded & Repaired");
			   	}
			}
		}
	}
}
