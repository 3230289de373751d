using UnityEngine;

/// <summary>
/// Selects, fires and describes the aircraft's weapons. Gunsights and AIGunnersToDisable are
/// indexed by the same slot as Weapons.
/// </summary>
public class WeaponsManager : MonoBehaviour {
	public GameObject[] Weapons;
	public GameObject[] Gunsights;
	public int cannonWeaponIndex;//the main cannon be a orbit-fixed weapon index, default 0
	public int currentWeaponIndex;
	private int prevWeaponIndex;
	
	public AIGunner[] AIGunnersToDisable;
    public bool isRemote = false;
    public bool isAI = false;
    private void SetAIAircraft() { isAI = true; }
    private void SetAIWeapon(int weaponIndex) { SetWeapon(weaponIndex); }
	
	AdvancedTouchControlController controlInput;
	
	public string fireMessage = "Trigger"; //change it to "Trigger1" if aircraft don have a gun on wing
	public string fireMessageCannon = "TriggerCannon"; // != fireMessage to fire two weapon seperately, == is ok
	public bool useFireCannon = true; //if false, operate as if != cannon
	
	public TextMesh uiDisplayWeapon;
	public GameObject[] tapFires;
	public TouchReceiver tapFireCannon;
	public TouchReceiver tapWeapon;
	
	public bool haveJettison;
	
	void Awake() {

		//disable all gunsights
		foreach (GameObject gs in Gunsights) {
			if (gs){
				gs.SetActive(false);
			}
		}
		
		if (isRemote){
			BroadcastMessage("SetRemoteMode", SendMessageOptions.DontRequireReceiver);
		}

	}
	
	// Use this for initialization
	void Start () {
		// Sent without DontRequireReceiver, so Unity reports an error if nothing below handles it.
		BroadcastMessage("SetWeaponManager", gameObject);

		//init each weapon index
		for (int i = 0; i < Weapons.Length; i++) {
			if (Weapons[i]) {
				// Each weapon learns its slot here, and remote fire messages carry that slot back.
				Weapons[i].BroadcastMessage("SetWeaponIndex", i, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		if (isAI) {
			BroadcastMessage("SetAIMode", SendMessageOptions.DontRequireReceiver);
		} else {
			// The first weapon is selected 3 s later, after the children have their indexes.
			Invoke("LateStart", 3);
		}
		
		ReLoad();
	}
	
	//after OnEnable, Start is NOT immediately called, dont know why
	void LateStart() {
		SetWeapon(0);
	}

	void OnEnable () {
		if (isRemote || isAI){
			return;
		}
		
		// Only the local player's aircraft binds the touch controls; transform.parent must exist.
		if(transform.parent.tag != "Player") {
			return;
		}
		
		controlInput = FindObjectOfType(typeof(AdvancedTouchControlController)) as AdvancedTouchControlController;
		if (controlInput) {
			controlInput.goWeapon = gameObject;
			if (Weapons.Length > 1) {
				controlInput.EnableTapWeapon(true);
			} else {
				controlInput.EnableTapWeapon(false);
			}
			//use jettison model for the extraButton
			controlInput.EnableTapJettison(false);
			
			// Turned off above first so an aircraft without jettison never inherits the button.
			if (haveJettison && !isRemote && transform.parent.tag == "Player"){
				controlInput.EnableTapJettison(true);
			}
		}
		if (Weapons.Length > 0) {
			Weapons[currentWeaponIndex].BroadcastMessage("ReplyWithDesc", SendMessageOptions.DontRequireReceiver);
		}
		SetGunSight(currentWeaponIndex);
		
		SetWeapon(currentWeaponIndex);
		
		// With no weapons, the fire buttons and weapon display are hidden.
		if (Weapons.Length == 0) {
			foreach (GameObject tapFire in tapFires) {
				tapFire.SetActive(false);
			}
			uiDisplayWeapon.gameObject.SetActive(false);
		}
	}

	void OnDestroy () {
		if (!isRemote && haveJettison && transform.parent.tag == "Player"){
			Utils.ReleaseGUIbutton("uiControlJettison");
		}
	}

	void TouchTap(string source) {
		if (source == "tapWeapon")
		{
			SetWeapon(currentWeaponIndex+1);
		}
		if (source == "tapJettison")
		{
			// Reselecting afterwards refreshes the display with the emptied count.
			BroadcastMessage("JettisonNow", SendMessageOptions.DontRequireReceiver);
			SetWeapon(currentWeaponIndex);
			if (!isRemote) {
				SendMessageUpwards("JettisonWeapon", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void UpdateDesc(string desc) {
		if (controlInput) {
			controlInput.textWEAPON.text = desc;
		}
	}


	public void SetWeapon(int weaponIndex) {
		if (Weapons.Length == 0) {
			return;
		}
		
		currentWeaponIndex = weaponIndex;
		// Any index at or past the end wraps to 0, which is how tapWeapon cycles.
		if (currentWeaponIndex >= Weapons.Length){
			currentWeaponIndex = 0;
		}
		
		//in case its invalid weapon
		if(Weapons[currentWeaponIndex] == null) {
			return;
		}
		
		//disable all weapons
		BroadcastMessage("WeaponDeAct", SendMessageOptions.DontRequireReceiver);
		
		//enable selected weapon
		Weapons[currentWeaponIndex].BroadcastMessage("WeaponAct", SendMessageOptions.DontRequireReceiver);
		
		if (!isRemote) {
			SendMessageUpwards("SelectWeapon", currentWeaponIndex, SendMessageOptions.DontRequireReceiver);
		}
		
		//update Available weapon type and count
		Weapons[currentWeaponIndex].BroadcastMessage("ReplyWithDesc", SendMessageOptions.DontRequireReceiver);
		
		//disable gunner component of previous weapon
		Weapons[prevWeaponIndex].BroadcastMessage("DeSelectGunner", SendMessageOptions.DontRequireReceiver);
		
		Weapons[currentWeaponIndex].BroadcastMessage("SelectGunner", SendMessageOptions.DontRequireReceiver);
		prevWeaponIndex = currentWeaponIndex;
		
		//need turn on/off gunsight when switch weapon, disable if not ON
		SetGunSight(currentWeaponIndex);
		
		//set gunner accordingly
		if (AIGunnersToDisable.Length > 0)
		{
			//enable all gunners
			foreach(AIGunner aiGunner in AIGunnersToDisable) {
				if(aiGunner) {
					aiGunner.enabled = true;
				}
			}
			
			//disable gunner component for selected weapon
			if(AIGunnersToDisable[currentWeaponIndex] != null) {
				// The selected weapon is player-aimed, so its AI gunner stops and its barrel
				// returns to a zero rotation.
				AIGunnersToDisable[currentWeaponIndex].enabled = false;
				//set the gun barrel duplicate to the correct directio
				AIGunnersToDisable[currentWeaponIndex].tGun.localEulerAngles = Vector3.zero;
			}
		}
	}
	
	void FireNow(string source){
		//cheat to another source
		if (!useFireCannon && source == "tapFireCannon"){
			source = "tapFire";
		}
		
		if (source == "tapFire"){
			// The slot is passed along so Trigger(int) receives the index it reports remotely.
			Weapons[currentWeaponIndex].BroadcastMessage(fireMessage, currentWeaponIndex , SendMessageOptions.DontRequireReceiver);
		}
		
		if (source == "tapFireCannon"){
			Weapons[cannonWeaponIndex].BroadcastMessage(fireMessageCannon, cannonWeaponIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//	a bool to control the spraying, a bool to control continuous fire
	void TouchHold(string source) {
		//only remote mode need override Hold touch
		if (isRemote){
			BroadcastMessage("SetRemoteMode", SendMessageOptions.DontRequireReceiver);
		}
		
		if (source == "tapFire"){
			FireWeapon(currentWeaponIndex);
		}
		else if (source == "tapFireCannon") { 
			FireWeaponCannon();
			if (!isRemote){
				SendMessageUpwards("RemoteFireWeaponCannon", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void FireWeapon(int weaponIndex) {
		currentWeaponIndex = weaponIndex;
		fire = true;
	}
	
	void FireWeaponCannon() {
		fireCannon = true;
	}
	
	void StopWeapon(int weaponIndex) {
		currentWeaponIndex = weaponIndex;
		fire = false;
	}
	
	void StopWeaponCannon() {
		fireCannon = false;
		// Clears the main weapon too, so a later hold does not resume an earlier fire.
		fire = false; //can prevent previous fire on subsequent holds
	}
	
	bool fire;
	bool fireCannon;
	
	void TouchRelease(string source) {
		// Re-arms each weapon's one-time RemoteFireWeapon for the next hold.
		BroadcastMessage("FireOnceReset", SendMessageOptions.DontRequireReceiver);
		if (source == "tapFire"){
			StopWeapon(currentWeaponIndex);
			if (!isRemote) {
				SendMessageUpwards("RemoteStopWeapon", currentWeaponIndex, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (source == "tapFireCannon") {
			StopWeaponCannon();
			if (!isRemote){
				SendMessageUpwards("RemoteStopWeaponCannon", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void Update () {
		//fire indpendent to gun, if two, shoot separately
		if (fire){
			FireNow("tapFire");
		}
		
		if (fireCannon){
			FireNow("tapFireCannon");
		}
	}

	void SetGunSight(int index) {
		//Massive Performance optimization for gunship mode, gunsight mesh render need consume a lot lot of performance
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic && !Global.PlayerAircraftType.ToLower().Contains("bomber")){
			return; 
		}
		
		//old realistic mode no need
		if (Gunsights.Length == 0){
			return;
		}
		foreach (GameObject gs in Gunsights) {
			if (gs){
				gs.SetActive(false);
			}
		}
		// index must lie within Gunsights.
		if (Gunsights[index]) {
			Gunsights[index].SetActive(true);
		}
	}

	void ReLoad () {
		//master client needs a delay before laterelaod, since it doesn't use remote TouchHold()
		if (!isRemote){
			Invoke("LateReLoad", 2);				
		}
	}
	
	void LateReLoad () {

		//'cause isAI flag is set after the scene was created, so TouchHold will be called during awake,
		//which include SetWeaponManager, so have to check if AI and skips Player function accordingly to prevent a vehicle null error.
		if (!isAI) {
			//AI array of gunner interupt local setup for network
			transform.parent.BroadcastMessage("SetOwnerPlayer", PhotonNetwork.player, SendMessageOptions.DontRequireReceiver);
		}
		
		if (Weapons.Length == 0){
			return;
		}
		
		if (Weapons[currentWeaponIndex]) {
			Weapons[currentWeaponIndex].BroadcastMessage("ReplyWithDesc", SendMessageOptions.DontRequireReceiver);
		}
	}
}
