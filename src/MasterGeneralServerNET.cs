using UnityEngine;

public class MasterGeneralServerNET : Photon.MonoBehaviour
{
	Transform tSeaLevel;
    
	private void Awake ()
	{
		tSeaLevel = GameObject.FindGameObjectWithTag ("SeaLevel").transform;
	}

	// Spawn all AI units
	private void RequestSpawnSceneObject (object[] objs)
	{
		// If game is in single player mode
		if (PhotonNetwork.offlineMode) {
			RPC_RequestSpawnSceneObject (objs);
		} else {
			// Cast to object so Photon sends the array as a single argument instead of spreading
			// it as the params list.
			photonView.RPC ("RPC_RequestSpawnSceneObject", PhotonTargets.MasterClient, (object)objs);
		}
	}

	// Spawn all AI units
	[PunRPC]
	private void RPC_RequestSpawnSceneObject (object[] objs)
	{
		// Only master client can spawn senece objects
		if (PhotonNetwork.isNonMasterClientInRoom) {
			return;
		}
        
		// We use this function to spawn scene objects in the way we want!
		// In this demo, we spawn all enemies with a their initial unit state in it.
        
		// Create dummies
		var rot = ((Quaternion)objs [0]);
		var pos = ((Vector3)objs [1]);
		var strName = ((string)objs [2]);
		// Slot 2 held the resource name. It is replaced with the server time before instantiation,
		// and the position is sent relative to sea level.
		objs [2] = PhotonNetwork.time;
        
		PhotonNetwork.InstantiateSceneObject (strName, tSeaLevel.position + pos, rot, 0, objs);
	}
}
