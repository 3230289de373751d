/*
 * Forwards local aircraft events to the other clients as RPCs on the parent PlayerManagerNET's
 * PhotonView. Nearly every method follows one pattern: it does nothing offline or when
 * parentNETManager is unset, and otherwise calls the matching RPC_ method on PhotonTargets.Others
 * with its arguments passed through unchanged. MaxPowerON stays local and broadcasts to the flight
 * environment object found in Start. OnDestroy tells the manager's own hierarchy that the player
 * object is gone.
 */
using UnityEngine;

public class StateSyncNET : MonoBehaviour 
{
	/// <summary>
	/// Every RPC here goes through this manager's PhotonView; while it is null, the forwarding
	/// methods return without sending.
	/// </summary>
	public PlayerManagerNET parentNETManager;

	private GameObject flightEnv;

	private int fireWeaponSequence =0;


	// Use this for initialization
	void Start () 
	{
		// Looked up once here; MaxPowerON dereferences it, so an object tagged FlightEnvironment
		// must exist when Start runs.
		flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}



	/// <summary>
	/// Gated on PhotonNetwork.connected rather than offlineMode, and it uses BroadcastMessage, so
	/// PlayerDestroyed reaches only the manager's hierarchy on this machine and nothing is sent
	/// over the network.
	/// </summary>
	void OnDestroy(){

		if(PhotonNetwork.connected){

			if(parentNETManager != null){

				parentNETManager.BroadcastMessage("PlayerDestroyed");

			
			}
			
		}
		
		
	}
	
	void Destroyed(){
		
		if(!PhotonNetwork.offlineMode){

			if(parentNETManager != null){
				// PhotonTargets.Others excludes this client, so only remote copies receive the
				// call.
				parentNETManager.photonView.RPC("RPC_Destroyed",PhotonTargets.Others);
			}
			
		}
		
	}

	void StruckWater()
	{

		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_StruckWater",PhotonTargets.Others);
			}
			
		}
		
	}
	
	/// <summary>
	/// The weapon index is sent unchanged, so it names the same weapon on another client only if
	/// both order their weapons the same way.
	/// </summary>
	void SelectWeapon(  int weaponIndex  ){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_SelectWeapon",PhotonTargets.Others,weaponIndex);
			}
			
		}
	}

	
	/// <summary>
	/// Jettison carries no index, so the receiving side decides what is dropped.
	/// </summary>
	void JettisonWeapon(  ){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_JettisonWeapon",PhotonTargets.Others);
			}
			
		}
	}


	/// <summary>
	/// The convergence distance is passed through as a float with no range check.
	/// </summary>
	void SetGunConvergence( float distance ){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_SetGunConvergence",PhotonTargets.Others,distance);
			}
			
		}
		
	}
	
	/// <summary>
	/// Firing is sent as separate start and stop events rather than per shot; RemoteStopWeapon
	/// sends the matching stop for the same index.
	/// </summary>
	void RemoteFireWeapon( int weaponIndex  ){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_FireWeapon",PhotonTargets.Others,weaponIndex);
			}
			
		}
		
	}
	
	void RemoteStopWeapon( int weaponIndex  ){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_StopWeapon",PhotonTargets.Others,weaponIndex);
			}
			
		}
		
	}
	
	/// <summary>
	/// The cannon start and stop pair carries no weapon index.
	/// </summary>
	void RemoteFireWeaponCannon(  ){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_FireWeaponCannon",PhotonTargets.Others);
			}
			
		}
		
	}
	
	void RemoteStopWeaponCannon(  ){
		
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_StopWeaponCannon",PhotonTargets.Others);
			}
			
		}
	}


	/// <summary>
	/// The target travels by name only. Unity's implicit bool test skips a null or destroyed
	/// Transform, so nothing is sent without a live target.
	/// </summary>
	void SetSemiActiveTarget( Transform target){

		if(!PhotonNetwork.offlineMode && parentNETManager!=null && target){

			parentNETManager.photonView.RPC("RPC_SetSemiActiveTarget",PhotonTargets.Others,target.name);

		}

	}


	void SetHeatSeekTarget(Transform target){

		if(!PhotonNetwork.offlineMode && parentNETManager!=null && target){
			
			parentNETManager.photonView.RPC("RPC_SetHeatSeekTarget",PhotonTargets.Others,target.name);
			
		}

	}


	/// <summary>
	/// The clear calls have no target test, so they are sent even if no target was ever set.
	/// </summary>
	void ClearHeatSeekTarget(){

		if(!PhotonNetwork.offlineMode && parentNETManager!=null){
			
			parentNETManager.photonView.RPC("RPC_ClearHeatSeekTarget",PhotonTargets.Others);
			
		}


	}


	void ClearSemiActiveTarget(){

		if(!PhotonNetwork.offlineMode && parentNETManager!=null){
			
			parentNETManager.photonView.RPC("RPC_ClearSemiActiveTarget",PhotonTargets.Others);
			
		}

	}


	void ReloadNetwork(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_Reload",PhotonTargets.Others);
			}
			
		}
	}

	void RepairNetwork(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_Repair",PhotonTargets.Others);
			}
			
		}
	}

	
	/// <summary>
	/// Gear, hook, canopy and airbrake each go as an up/down or open/close pair of argument-free
	/// RPCs, apart from the hook's animation speed.
	/// </summary>
	void LandingGearUp(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_LandingGearUp",PhotonTargets.Others);
			}
			
		}
	}
	
	void LandingGearDown(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_LandingGearDown",PhotonTargets.Others);
			}
			
		}
	}
	
	/// <summary>
	/// The animation speed goes with the RPC unchanged.
	/// </summary>
	void HookUp(float animationSpeed){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_HookUp",PhotonTargets.Others,animationSpeed);
			}
			
		}
	}
	
	void HookDown(float animationSpeed){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_HookDown",PhotonTargets.Others,animationSpeed);
			}
			
		}
	}

	void AfterburnON(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_AfterburnON",PhotonTargets.Others);
			}
			
		}
		
	}


	/// <summary>
	/// Nothing is sent from here. DontRequireReceiver stops BroadcastMessage from logging an error
	/// when no object under flightEnv handles MaxPower.
	/// </summary>
	void MaxPowerON(){
		
		flightEnv.BroadcastMessage("MaxPower",SendMessageOptions.DontRequireReceiver);

		
	}


	void AfterburnOFF(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_AfterburnOFF",PhotonTargets.Others);
			}
			
		}
		
	}	

	void CanopyOpen(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_CanopyOpen",PhotonTargets.Others);
			}
			
		}
		
	}
	
	void CanopyClose(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_CanopyClose",PhotonTargets.Others);
			}
			
		}
		
	}
	
	/// <summary>
	/// Deploy and retract are separate RPC names rather than one call with a flag.
	/// </summary>
	void SendAirbrakeDeploy(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_SendAirbrakeDeploy",PhotonTargets.Others);
			}
			
		}
		
	}
	
	void SendAirbrakeRetract(){
		
		if(!PhotonNetwork.offlineMode){
			
			if(parentNETManager != null){
				parentNETManager.photonView.RPC("RPC_SendAirbrakeRetract",PhotonTargets.Others);
			}
			
		}
	}
	
	/// <summary>
	/// Head and turret rotation also check that the manager's photonView exists before making the
	/// RPC call.
	/// </summary>
	void UpdatePilotHeadRotation(Vector2 rotation){
		
		if(!PhotonNetwork.offlineMode  && parentNETManager != null && parentNETManager.photonView != null){

			parentNETManager.photonView.RPC("RPC_UpdatePilotHeadRotation",PhotonTargets.Others,rotation);
			
		}
	}
	
	void SendGunTurretRotation(Vector2 rotation){
		
		if(!PhotonNetwork.offlineMode  && parentNETManager != null && parentNETManager.photonView != null){
			
			parentNETManager.photonView.RPC("RPC_SendGunTurretRotation",PhotonTargets.Others,rotation);
			
		}
		
	}


	/// <summary>
	/// Part-level damage and effects identify the part only by its name string.
	/// </summary>
	void PlaneDamageSyncNET(string partName){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_PlaneDamageSync",PhotonTargets.Others,partName);
			
		}
	}

	
	void SetLoadoutConfig(int loadoutConfigID){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_SetLoadoutConfig",PhotonTargets.Others,loadoutConfigID);
			
		}
	}

	void SetSkinIndex(int index){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_SetSkinIndex",PhotonTargets.Others,index);
			
		}
	}

	
	/// <summary>
	/// Eject and passenger events follow the same offline and null-manager gate as the rest.
	/// </summary>
	void PilotEjectNow(){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_PilotEjectNow",PhotonTargets.Others);
			
		}

	}

	void PlayerCollectPassenger(string passengerName){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_PlayerCollectPassenger",PhotonTargets.Others,passengerName);
			
		}
		
	}

	void PlayerReleasePassengers(){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_PlayerReleasePassengers",PhotonTargets.Others);
			
		}
		
	}

	void EngineFireSmokeEffects(string engineName){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_EngineFireSmokeEffects",PhotonTargets.Others,engineName);
			
		}
		
	}

	/// <summary>
	/// Health is sent exactly as the caller provides it; no range is enforced here.
	/// </summary>
	public void UpdatePartialHealthPercent(string partName, float partHealth)	
	{
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_UpdatePartialHealthPercent",PhotonTargets.Others,partName,partHealth);
			
		}

	}

	public void _BreakAway(string partName)	
	{
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_BreakAway",PhotonTargets.Others,partName);
			
		}

	}

	public void ExecuteFireEffect(string partName)
	{
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_ExecuteFireEffect",PhotonTargets.Others,partName);
			
		}

		
	}
	
	public void ApplyDamageTexture1(string partName)
	{
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_ApplyDamageTexture1",PhotonTargets.Others,partName);
			
		}
		
		
	}
	
	public void ApplyDamageTexture2(string partName)
	{
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_ApplyDamageTexture2",PhotonTargets.Others,partName);
			
		}
		
		
	}
	
	public void ApplyDamageTexture3(string partName)
	{
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_ApplyDamageTexture3",PhotonTargets.Others,partName);
			
		}
		
		
	}
	
	public void ApplyDamageTexture4(string partName)
	{
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_ApplyDamageTexture4",PhotonTargets.Others,partName);
			
		}
		
		
	}

	/// <summary>
	/// withSmoke chooses the RPC: true sends RPC_ControlSurfaceDestroy, false sends
	/// RPC_ControlSurfaceDestroyNoSmoke, both with the same part name.
	/// </summary>
	public void ControlSurfaceDestroy(string partName,bool withSmoke)
	{

		if(withSmoke){
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_ControlSurfaceDestroy",PhotonTargets.Others,partName);
			
		}
		}else{
			
			if(!PhotonNetwork.offlineMode && parentNETManager != null){
				
				parentNETManager.photonView.RPC("RPC_ControlSurfaceDestroyNoSmoke",PhotonTargets.Others,partName);
				
			}
			
		}

		
	}

	void RepairEngine(string engineName){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_RepairEngine",PhotonTargets.Others,engineName);
			
		}
	}

	/// <summary>
	/// The method name differs from the RPC it sends, RPC_ApplyFlapsSetting, so searching for one
	/// name will not find the other.
	/// </summary>
	void AppleFlapsSetting_NET(float flaps){
		
		if(!PhotonNetwork.offlineMode && parentNETManager != null){
			
			parentNETManager.photonView.RPC("RPC_ApplyFlapsSetting",PhotonTargets.Others,flaps);
			
		}
		
	}



    /// <summary>
    /// These last two forwarders share the _REMOTE suffix with the RPC names they invoke.
    /// </summary>
    void Explode_REMOTE()
    {

        if (!PhotonNetwork.offlineMode && parentNETManager != null)
        {

            parentNETManager.photonView.RPC("RPC_Explode_REMOTE", PhotonTargets.Others);

        }

    }


    void ExecutePropDamage_REMOTE()
    {


        if (!PhotonNetwork.offlineMode && parentNETManager != null)
        {

            parentNETManager.photonView.RPC("RPC_ExecutePropDamage_REMOTE", PhotonTargets.Others);

        }

    }




}
