/*
 * Runs on remote copies of an aircraft and routes hits and radar-warning events that land on them
 * to the owning client through parentNETManager's PhotonView. Start broadcasts a reference to this
 * component to the object's children at once. Two seconds later, SlowStart asks the owner for an
 * initial state sync.
 */
using UnityEngine;

public class StateSyncRemoteNET : MonoBehaviour 
{
	public PlayerManagerNET parentNETManager;


	public bool usePartialDamage =false;

	public GlobalPilotProfile.UnitType unitType;

	// Use this for initialization
	void Start () 
	{

		Invoke("SlowStart",2);

		BroadcastMessage("SetStateSyncRemoteRef",GetComponent<StateSyncRemoteNET>(),SendMessageOptions.DontRequireReceiver);


	}

	void SlowStart(){

		if(parentNETManager){

			parentNETManager.photonView.RPC("RPC_InitialStateSync",parentNETManager.photonView.owner);

		}


	}




	void SetDamageUnitType_REMOTE(GlobalPilotProfile.UnitType _unitType){

		unitType = _unitType;

	}

	void Damage(Vector2 vDamage)
	{

		// Hits that fail the armor check for the current unitType are dropped; vDamage.x is the
		// value tested.
		if(!SimDamagablePart.AmorDamageCheck( vDamage.x,unitType)  ) {


			return;

		}

		// With usePartialDamage set, whole-body damage is not forwarded; only PartialDamage
		// reaches the owner.
		if (usePartialDamage){

			return;

		}

		if (parentNETManager){
			parentNETManager.photonView.RPC("RPC_Damage", parentNETManager.photonView.owner, vDamage);

		}

	}

	public void PartialDamage(string partName,Vector2 vDamage)
	{

		if (parentNETManager){
			
			parentNETManager.photonView.RPC("RPC_PartialDamage", parentNETManager.photonView.owner,partName, vDamage);
			
		}
		
	}

	void EngineDamage(string EngineName)
	{
		
		
		if (parentNETManager){
			parentNETManager.photonView.RPC("RPC_EngineDamage", parentNETManager.photonView.owner, EngineName);
			
		}
		
	}

	void SetLastDamageByPlayer(PhotonPlayer _lastDamageByPlayer)
	{
		
		
		if (parentNETManager){
			parentNETManager.photonView.RPC("RPC_SetLastDamageByPlayer", parentNETManager.photonView.owner, _lastDamageByPlayer);
			
		}
		
	}







	/// <summary>
	/// Radar-warning vectors go to the owner alone, with the relative position as given.
	/// </summary>
	void RWR_Vector_LOCK(Vector3 relPos){

		if (parentNETManager){
			parentNETManager.photonView.RPC("RPC_RWR_Vector_LOCK", parentNETManager.photonView.owner, relPos);
			
		}


	}
	
	void RWR_Vector_LAUNCH(Vector3 relPos){
		
		if (parentNETManager){
			parentNETManager.photonView.RPC("RPC_RWR_Vector_LAUNCH", parentNETManager.photonView.owner, relPos);
			
		}

		
	}
	
	void RWR_Vector_SEARCH(Vector3 relPos){
		
		if (parentNETManager){
			parentNETManager.photonView.RPC("RPC_RWR_Vector_SEARCH", parentNETManager.photonView.owner, relPos);
			
		}

		
	}






}
