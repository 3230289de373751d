/*
 * Receives Photon RPCs and a room-join callback and passes each on as a Unity message, broadcast
 * to this object's hierarchy and, when found, to the object tagged XTrash. Most relays use
 * DontRequireReceiver, so a message with no handler in either tree is dropped without error. The
 * two result RPCs are the exception: they reach only this hierarchy and use the default option.
 * The missionManager_ names match handlers in Dyn_MissionManagerNetwork.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class Dyn_MissionPhotonView : Photon.MonoBehaviour {
	GameObject XTrash;

	void Start () {
		
		// XTrash is looked up once; an object tagged later is not seen, and with none found only
		// the local broadcast happens.
		XTrash = GameObject.FindGameObjectWithTag("XTrash");
		
	}
	
	void PlayerDestroyed () {
			
		if(XTrash)
			XTrash.BroadcastMessage("PlayerDestroyed", SendMessageOptions.DontRequireReceiver);
		
	}
	
	void PhotonNetworkJoinedRoom () {
		
		BroadcastMessage("missionManager_OnJoinedRoom", SendMessageOptions.DontRequireReceiver);
		
		if(XTrash){
			XTrash.BroadcastMessage("missionManager_OnJoinedRoom", SendMessageOptions.DontRequireReceiver);
		}
		
	}

	[PunRPC]
	void RPC_CountDown(int count){
		BroadcastMessage("missionManager_CountDown", count, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash){
			XTrash.BroadcastMessage("missionManager_CountDown", count, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	[PunRPC]
	void RPC_LoadMission(int missionIndx){
		BroadcastMessage("missionManager_LoadMission", missionIndx, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash){
			XTrash.BroadcastMessage("missionManager_LoadMission", missionIndx, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	[PunRPC]
	void RPC_RequestLoadMission(PhotonPlayer requester){
		BroadcastMessage("missionManager_RequestLoadMission", requester, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash){
			XTrash.BroadcastMessage("missionManager_RequestLoadMission", requester, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	[PunRPC]
	void RPC_SimDamagaDestroyed(string source_path){
		BroadcastMessage("static_sync_SimDamagaDestroyed", source_path, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash){
			XTrash.BroadcastMessage("static_sync_SimDamagaDestroyed", source_path, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	[PunRPC]
	void RPC_RequestObjectStates(PhotonPlayer requester, string source){
		BroadcastMessage("static_sync_RequestObjectStates", source, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash){
			XTrash.BroadcastMessage("static_sync_RequestObjectStates", source, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	[PunRPC]
	void RPC_SyncInitStatus(string source_path){
		BroadcastMessage("static_sync_SyncInitStatus", source_path, SendMessageOptions.DontRequireReceiver);
		
		if(XTrash){
			XTrash.BroadcastMessage("static_sync_SyncInitStatus", source_path, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	[PunRPC]
	void RPC_showMissionSuccess(){
		// These two use the default RequireReceiver option, so a hierarchy without the handler
		// logs an error, and XTrash is not reached.
		BroadcastMessage("showMissionSuccess");
	}
	
	[PunRPC]
	void RPC_showMissionFailed(){
		BroadcastMessage("showMissionFailed");
	}
	
	
}
