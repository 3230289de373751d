/*
 * Relays partial damage on an actor to the other clients, sending at most one RPC per 0.1 seconds.
 * Damage received from them is replayed on the local actor by broadcasting the part name and then
 * the damage.
 */
using UnityEngine;

public class SyncDamage : Photon.MonoBehaviour {

	public AIManagerNET aiManager;
	public GameObject actor;
	
	public SimDamagablePart actor_damagable;



	void Awake()
	{

		

	}

	void Start()
	{

		if(PhotonNetwork.offlineMode){

			return;

		}

	}

	void SlowStart(){



	}

	// The actor's SimDamagablePart answers AIManagerNET's RequestSyncConnnect with this.
	void SetSyncHealth(GameObject damagable){
		actor = damagable;
		actor_damagable = damagable.GetComponent<SimDamagablePart>();
		actor.BroadcastMessage("SetSyncDamageRef", this, SendMessageOptions.DontRequireReceiver);
	}




	private float prev_time=0;
	
	public void PartialDamage(string partName,Vector2 vDamage){
		
		// With calls at 1.00 s and 1.05 s, the second call is dropped; prev_time advances only
		// when a message is actually sent.
		if(Time.time - prev_time < 0.1f){
			
			return;
			
		}
		
		photonView.RPC("RPC_PartialDamage",PhotonTargets.Others,partName,vDamage);
		
		prev_time = Time.time;
		
	}


	[PunRPC]
	void RPC_PartialDamage(string partName,Vector2 vDamage,PhotonMessageInfo info)
	{


		if(actor)
		{
		
			// The part name is broadcast before the damage value, in that fixed order.
			actor.BroadcastMessage("PartialDamage_SetName",partName);
			actor.BroadcastMessage("REMOTE_PartialDamage",vDamage);

			
		}
	}
	
	
	
}
