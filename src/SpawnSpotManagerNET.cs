/*
 * Matches spawn requests to free spawn spots on the master and replies to the requester with the
 * chosen spot's name. RequestToSpawn sends the player, location prefix and aircraft type to
 * RPC_RequestSpawnSpot on the master, or calls it directly offline. That RPC refreshes the tagged
 * spot list and appends to three parallel queues. SlowUpdate runs once a second and handles only
 * the head request. FindSpawSpot answers it through RPC_ClearedToSpawn, which sends ClearedToSpawn
 * upwards with the spot's transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnSpotManagerNET : Photon.MonoBehaviour
{


	public GameObject[] spawnSpots;

	/// <summary>
	/// Parallel queues: index i of requestQ, acfTypeQ and locationQ describe one request, so they
	/// are appended together and removed together.
	/// </summary>
	public List<PhotonPlayer> requestQ = new List<PhotonPlayer>();
	public List<string> acfTypeQ = new List<string>();
	public List<string> locationQ = new List<string>();

	public List<GameObject> activeSpawnSpots = new List<GameObject>();

	void Start(){

		InvokeRepeating("SlowUpdate",1,1);

	}

	void RequestToSpawn(){

		if(PhotonNetwork.offlineMode){
			
			RPC_RequestSpawnSpot(PhotonNetwork.player,SpawnPanelController.spawnLocation_prefix,Global.PlayerAircraftType);
			
		}else{
			
			photonView.RPC("RPC_RequestSpawnSpot",PhotonTargets.MasterClient,PhotonNetwork.player,SpawnPanelController.spawnLocation_prefix,Global.PlayerAircraftType);
			
			
		}
	}

	void SlowUpdate(){

		if(requestQ.Count >0){

			activeSpawnSpots.Clear();

			for(int i=0;i<spawnSpots.Length;i++){

				// A spot qualifies only when its name contains both the requested location prefix
				// and the aircraft type.
				if(spawnSpots[i].name.Contains(locationQ[0]) && spawnSpots[i].name.Contains(acfTypeQ[0]) ){

					activeSpawnSpots.Add(spawnSpots[i]);


				}

				

			}


			FindSpawSpot(requestQ[0]);

			requestQ.RemoveAt(0);
			locationQ.RemoveAt(0);
			acfTypeQ.RemoveAt(0);


		}

	}

	 void FindSpawSpot(PhotonPlayer sender){

		for(int i=0;i<activeSpawnSpots.Count;i++){

			GameObject ss = activeSpawnSpots[i];

			bool reset =true;

			// A spot counts as taken when any collider within 10 units is tagged Player or
			// Aircraft and is not on layer 8; the first spot that is not taken wins.
			Collider[] cols = Physics.OverlapSphere(ss.transform.position,10);

			foreach(Collider col in cols){

				if(col.gameObject.tag=="Player" || col.gameObject.tag =="Aircraft"){

					if(col.gameObject.layer != 8){

						reset =false;

					}
				}


			}

			if(reset){

				if(PhotonNetwork.offlineMode){

					RPC_ClearedToSpawn(ss.name);


				}else{
					photonView.RPC("RPC_ClearedToSpawn",sender,ss.name);
				}

				return;

			}


		}

		Debug.LogWarning("Spawn Failed");

		//FALL BACK SPAWN

		if(PhotonNetwork.offlineMode){

			// If no matching spot is free, the first entry of spawnSpots is used whether occupied
			// or not.
			RPC_ClearedToSpawn(spawnSpots[0].name);


		}else{
			photonView.RPC("RPC_ClearedToSpawn",sender,spawnSpots[0].name);
		}
		}
		

	[PunRPC]
	void RPC_RequestSpawnSpot(PhotonPlayer sender,string location,string acfType){

		// Refreshed here, on the master, so the spot list exists before the request is answered.
		spawnSpots = GameObject.FindGameObjectsWithTag("spawnSpot");
		requestQ.Add(sender);
		locationQ.Add(location);
		acfTypeQ.Add(acfType);

	}

	[PunRPC]
	void RPC_ClearedToSpawn(string spawnSpotName){

		SendMessageUpwards("ClearedToSpawn", GameObject.Find(spawnSpotName).transform);

	}

}
