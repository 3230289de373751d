/*
 * Holds a limited stock of droppable loads and releases them one at a time in rotation, using the
 * loads array, the count and the next-slot index i. Trigger is the firing path: it checks a
 * bomb-bay pause and a per-frame rate limit, fires the next load and sends the remaining count
 * upward as a description string. JettisonNow empties the whole stock on a timed repeat instead.
 * On "Easy" difficulty, an empty stock schedules a reload 60 seconds later.
 */
using UnityEngine;


public class WeaponDrop : MonoBehaviour {
	
	
	//for full drop weapons
	 public int myWeaponIndex;
	 private GameObject weaponManager;
	
	 public string weaponDesc = "Mk7 Napalms";
	 public int fullLoad = 4;
	 public int count = 4;
	 public AnimationMixer animationMixer;
	 public bool autoOpenBombBay = false;
	 public bool autoFindWeaponHanger = false;
	 public GameObject[] loads; //should be "DotNapalm" prefabs added to scenes.
	
	 bool tempPause;
	 public float dropRate = 500;
	 int rateCounter = 0;
	
	//new variables for jettison tanks trigger
	public bool willJettison;
	/// <summary>
	/// Index of the next load to fire. It wraps to 0 after the last slot.
	/// </summary>
	int i;
	/// <summary>
	/// Countdown of loads still to be jettisoned. It starts at loads.Length and stops at 0.
	/// </summary>
	int j;
	
	/// <summary>
	/// Ensures RemoteFireWeapon is sent once per hold. It is cleared by FireOnceReset or when the
	/// ammo runs out.
	/// </summary>
	bool fireOnce;
	
	public float unitWeight = 300;  //in lbs
    public float unitDrag = 0.06f;
	
	public bool activateSiren = false;
    public bool isRemote = false;
    public bool isAI = false;

    private void SetAIAircraft() { isAI = true; }
    private void SetRemoteMode() { isRemote = true; }
    private void SetWeaponIndex(int i) { myWeaponIndex = i; }
    private void SetWeaponManager(GameObject weaponMan) { weaponManager = weaponMan; }

	
	void Awake () {
		
	}

	// Use this for initialization
	void Start () {
        Invoke("LateStart", 5);
		count = fullLoad;
		// Update adds one per frame, so dropRate is a frame count. The default of 500 becomes 750
		// here, allowing at most one drop every 750 frames.
		dropRate = dropRate * 1.5f;
		
		//setup loads array
		if (autoFindWeaponHanger) {
			WeaponHanger[] whs = gameObject.GetComponentsInChildren<WeaponHanger>();
			loads = new GameObject[whs.Length];
			for (int i = 0; i < whs.Length; i++) {
				loads[i] = whs[i].gameObject;
			}
		}
	}
	
	void LateStart(){
		if (autoOpenBombBay) {
			BroadcastMessage("SetInternalBombMount", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void WeaponAct () {
		if (animationMixer && autoOpenBombBay) {
			tempPause = true;
			animationMixer.BombBayOpen(true, 2);
			// tempPause makes Trigger return early for 5 seconds, giving the bomb bay time to
			// open.
			Invoke("LateWeaponAct", 5);
		}
	}
	void LateWeaponAct() {
		tempPause = false;
	}
	
	public void WeaponDeAct () {
		tempPause = false;
		//play close animation for bomb bay if auto
		if (animationMixer && autoOpenBombBay ) {
			Debug.Log("Close Bomb Bay");
			animationMixer.BombBayOpen(false, 2);
		}
		
	}
	
	/// <summary>
	/// Turns every load's guide off and then turns slot j's on, so only one guide is active at a
	/// time.
	/// </summary>
	void activeLoad (int j) {
		if (loads != null) {
			for (int i = 0; i < loads.Length; i++) {
				if (loads[i]) {
					loads[i].BroadcastMessage("DeActivateGuide", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (loads[j]) {
				loads[j].BroadcastMessage("ActivateGuide", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	

	void Update () {
		if (rateCounter < dropRate) {
			rateCounter += 1;
		}
	}
	
	public void JettisonNow () {
		if (willJettison && loads != null) {
			// The interval scales the run to about 2.4 seconds overall: a fullLoad of 4 gives one
			// drop every 0.6 seconds.
			InvokeRepeating("JetRepeat", 0.0f, (2.4f / fullLoad));
			count = 0;
			j = loads.Length;
			// The IsInvoking check keeps repeated jettisons from stacking several reload timers.
			if (Global.gameDifficultySelector == "Easy" && !IsInvoking("AutoReLoad")) {
				Invoke("AutoReLoad", 60);
			}
		}
	}
	
	void JetRepeat () {
		if (j > 0)
		{
			j--;
			loads[j].BroadcastMessage("JettisonDrop", SendMessageOptions.DontRequireReceiver);
			ReplyWithDesc();
		}
		else {
			// With every slot dropped, the repeat stops itself.
			CancelInvoke("JetRepeat");
		}
	}
	
	public void Trigger () {
		Trigger(myWeaponIndex);
	}
	
	void Trigger(int weaponIndex){
		if (tempPause) {
			return;
		}
		
		// The counter is reset only when a drop is accepted, so holding the trigger fires at the
		// rate limit and no faster.
		if (rateCounter < dropRate) {
			return;
		}
		rateCounter = 0;

		//used for network broadcast remote draw
		//Don't fire remote while have ammo, remote will be not fire if no ammo
		if (count > 0) {
			if (!isRemote && !fireOnce) {
				fireOnce = true;
				SendMessageUpwards("RemoteFireWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			if (!isRemote && fireOnce) {
				fireOnce = false;
				SendMessageUpwards("RemoteStopWeapon", weaponIndex , SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		
		activeLoad(i);
		if (loads[i]) {
			loads[i].BroadcastMessage("Fire");
		}
		i++;
		count--;
		if (i >= loads.Length) {
		    i = 0;
		}
		ReplyWithDesc();
		
		//"Easy" is just a default value of PlayerPrefs, indicates is in online mode
		if (Global.gameDifficultySelector == "Easy" && count == 0) {
			Invoke("AutoReLoad", 60);
			if (!isRemote){
				SendMessageUpwards("UpdateDesc", "Reloading 60s...", SendMessageOptions.DontRequireReceiver);
				if (weaponManager) {
					weaponManager.BroadcastMessage("UpdateDesc", "Reloading 60s...", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

    private void FireOnceReset() {
        fireOnce = false;
    }
	
	void ReplyWithDesc(){
        //ignore the actual count value due to the drop tank's price.
        if (GlobalNetwork.isUnlimitedFuel && weaponDesc.Contains("Drop Tanks")) {
            SendMessageUpwards("UpdateDesc", "OFF", SendMessageOptions.DontRequireReceiver);
        } else if (count == 0 && Global.gameDifficultySelector == "Easy"){
			if (!isRemote){
				SendMessageUpwards("UpdateDesc", "Reloading 60s...", SendMessageOptions.DontRequireReceiver);
				if (weaponManager) {
					weaponManager.BroadcastMessage("UpdateDesc", "Reloading 60s...", SendMessageOptions.DontRequireReceiver);
				}
			}
		//reply on weapons manager
		} else {      
			
			if (!isRemote){
				SendMessageUpwards("UpdateDesc", weaponDesc + " x " + count, SendMessageOptions.DontRequireReceiver);
				if (weaponManager) {
					weaponManager.BroadcastMessage("UpdateDesc", weaponDesc + " x " + count, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		if (activateSiren){
	            SendMessageUpwards("ActivateSiren", true, SendMessageOptions.DontRequireReceiver);
	    } else {
	            SendMessageUpwards("ActivateSiren", false, SendMessageOptions.DontRequireReceiver);
	    }
	}
	
	//work only in online mode to auto reload weapon
	void AutoReLoad() {
		// The broadcast reaches this component's own ReLoad, which restores count to fullLoad.
		BroadcastMessage("ReLoad",  SendMessageOptions.DontRequireReceiver);
	}
	
	void ReLoad() {
		count = fullLoad;
	}

}
