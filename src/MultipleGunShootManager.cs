using UnityEngine;

/// <summary>
/// Fires a set of barrels at a limited rate, tracks ammunition and tells the remote side to start
/// or stop firing.
/// </summary>
public class MultipleGunShootManager : MonoBehaviour {

	public int myWeaponIndex;
	public string weaponDesc;
	public int fullLoad = 19;
	public int count = 19;
	public float fireRatePerMinute = 500;
	public GameObject[] Weapons;
	public bool alternateWeapon = false;
	public bool continous_sound = false;
	public bool isAI = false;
	public bool isRemote = false;


	private float fireRateCounter = 0;
	private int j = 0;
	private float rateCounter = 0;
	
	private GameObject weaponManager;
	private WeaponsManager _weaponManager;

	private AudioSource localAudio;
	private int reloadCount = 0;
	private GameObject FlightENV;
	public bool fireOnce = false;

	public bool activateSiren = false;
	
	void SetAIAircraft () {
		isAI = true;
	}
	
	
	void SetRemoteMode () {
		isRemote = true;
	}
	
	void SetWeaponIndex (int i) {
		myWeaponIndex = i;
	}
	
	void SetWeaponManager (GameObject weaponMan) {
		weaponManager = weaponMan;
		_weaponManager = weaponMan.GetComponent<WeaponsManager>();
	}

	// Use this for initialization
	void Start () {
		FlightENV = GameObject.FindGameObjectWithTag("FlightEnvironment");
		
		localAudio = GetComponent<AudioSource>();
		if (localAudio != null && continous_sound) {
			localAudio.loop = true;
			localAudio.mute = true;
			localAudio.Play();
		}
		
		

		
		
		// The value is seconds between shots. For example, 500 rounds per minute gives 0.12 s.
		fireRateCounter = 60/fireRatePerMinute;
		// A fullLoad of -1 means effectively unlimited ammo, stored as 10000.
		if(fullLoad == -1) fullLoad = 10000;
		count = fullLoad;
	}


	
	// Update is called once per frame
	void Update () {
		// A shot that was due and not taken means the trigger is off: the continuous sound stops.
		if(rateCounter >= fireRateCounter) StopSoundEffect();
		if(rateCounter < fireRateCounter)
			rateCounter += Time.deltaTime;
		
		// The IsInvoking check keeps a 30-second countdown from being started again on every frame
		// while count stays 0.
		if(GlobalNetwork.isUnlimitedCannon) { //If unlimited cannon ammo for player, then reload automatically when empty
			if(!IsInvoking("ReloadGun")) {//Check to see if there is a reloading process in progress, if not then do this:
				if(count == 0 && !isRemote && !isAI) { //Only process below if the gun is not from RemotePlayer and not AI, and if not reloading yet
					reloadCount = 30;
					InvokeRepeating("ReloadGun", 1f, 1f);
					FlightENV.BroadcastMessage("showText", "Weapon reloading, wait 30 seconds!");
				}
			}
		}

		if(localAudio == null) return;
	}

	void ReloadGun () {
		reloadCount--;
		// ReloadGun repeats every second, so reloadCount 30 gives about 30 seconds before the gun
		// is refilled.
		if(reloadCount == 0) {//When all 30 seconds has been counted
			CancelInvoke("ReloadGun");
			count = fullLoad;
			FlightENV.BroadcastMessage("showText", "Weapon Reloaded!");
		}
	}
	
	void PlaySoundEffect () {
		if(localAudio != null) {
			if(continous_sound) {
				localAudio.mute = false;
			} else {
				localAudio.Play();
			}
		}
	}
	
	void StopSoundEffect () {
		if(localAudio != null && continous_sound) {
			localAudio.mute = true;
		}
	}
	
	void Trigger () {
		Trigger(myWeaponIndex);
	}
	
	void Trigger (int weaponIndex) {
	
		TriggerCannon(weaponIndex);
		
		ReplyWithDesc();
	}

	void TriggerCannon(int weaponIndex) {
		// When rateCounter is not ready, the shot is skipped, but the clamp below still runs.
		if(rateCounter >= fireRateCounter) {
			rateCounter = 0;
			
			if(count > 0) {
				PlaySoundEffect();
				// fireOnce ensures RemoteFireWeapon is sent once per burst, and running out of
				// ammo sends RemoteStopWeapon once.
				if(!isRemote && !fireOnce) {
					fireOnce = true;
					SendMessageUpwards("RemoteFireWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);  //Fire Gun for Remote Control aircraft
					
				}
			}
			else {
				if(fireOnce) {
					fireOnce = false;
					if(!isRemote)
						SendMessageUpwards("RemoteStopWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);  //Stop Gun for Remote Control aircraft
					
				}
				return;
			}
			
				
				
			// Alternate mode fires one barrel per shot in round-robin order. Otherwise every
			// barrel fires together and uses one round each.
			if(alternateWeapon) {
				Weapons[j].BroadcastMessage("Fire");

				j++;
				if(j >= Weapons.Length) j = 0;
				if(!isRemote)
					count--;
			}
			else {
				BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);  //DirectFireMGunRemote
				
				// Remote copies never decrement their own count.
				if(!isRemote)
					count = count - Weapons.Length;
				
				

			}
		}
		
		// Firing all barrels at once can push count below zero. For example, 1 minus 4 gives -3,
		// which is clamped to 0.
		if(count < 0) count = 0;
	
	}

	void FireOnceReset () {
		fireOnce = false;
	}

	void ReplyWithDesc () {
		
		if(activateSiren) {
			SendMessageUpwards("ActivateSiren", true, SendMessageOptions.DontRequireReceiver);
		} else {
			SendMessageUpwards("ActivateSiren", false, SendMessageOptions.DontRequireReceiver);
		}
		
		if(isAI) return;
				
		if(isRemote) return;

		// While reloading, the description shows "Reloading..." instead of the ammo count.
		if(!IsInvoking("ReloadGun")) {
			SendMessageUpwards("UpdateDesc", weaponDesc + " x " + count, SendMessageOptions.DontRequireReceiver);
			
			if(weaponManager && _weaponManager.currentWeaponIndex == myWeaponIndex) {
				weaponManager.BroadcastMessage("UpdateDesc", weaponDesc + " x " + count, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			SendMessageUpwards("UpdateDesc", "Reloading...", SendMessageOptions.DontRequireReceiver);
			
			if(weaponManager && _weaponManager.currentWeaponIndex == myWeaponIndex) {
				weaponManager.BroadcastMessage("UpdateDesc", "Reloading...", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void ReLoad () {
		count = fullLoad;
		ReplyWithDesc();
	}
	
}
