/*
 * Places a fleet at a random spot shared through Photon room custom properties. The master client
 * picks a point inside a random spawn area and a heading, then stores them under keys built from
 * this object's name. Every client, master included, polls those keys every three seconds and
 * applies them. When gameDiffMode is 0 and disbleOnEasyMode is set, both steps are skipped.
 * Applying the position also activates secondRandomPosition.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class SimCarrierRandomPosition : MonoBehaviour {

	public bool disbleOnEasyMode;
	public Transform[] spawnAreas;
	Transform tSeaLevel;

	public SimCarrierRandomPosition secondRandomPosition;
	
	// Use this for initialization
	void Start () {
		
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		
		if(GlobalGamePlayInterface.gameDiffMode == 0 && disbleOnEasyMode)
			return;
		
		if(PhotonNetwork.isMasterClient){
			Hashtable customProperties = new Hashtable();
			// The position is stored relative to the SeaLevel-tagged object, and each client adds
			// its own sea level back.
			customProperties.Add(gameObject.name+"_fleet_location", genRandomPosition() - tSeaLevel.position);
			customProperties.Add(gameObject.name+"_fleet_heading", Random.Range(0f, 360f));
			PhotonNetwork.room.SetCustomProperties(customProperties, null, false);
		}
		// Polling starts at once and repeats every 3 s, so clients that join before the property
		// arrives keep retrying.
		InvokeRepeating("SlowUpdate", 0, 3);
	}
	
	void SlowUpdate () {
		Hashtable customProperties = new Hashtable();
		customProperties = PhotonNetwork.room.CustomProperties;
		// Returns until the master's location key exists; the heading key is assumed to be set
		// together with it.
		if(customProperties[gameObject.name+"_fleet_location"]==null)
			return;
		transform.position = (Vector3) customProperties[gameObject.name+"_fleet_location"] + tSeaLevel.position;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, (float) customProperties[gameObject.name+"_fleet_heading"], transform.eulerAngles.z);
		
		if(secondRandomPosition){
			secondRandomPosition.gameObject.SetActive(true);
		}
	}
	
	Vector3 genRandomPosition(){
		Vector3 rand = Vector3.zero;
		
		if(spawnAreas.Length==0){
			// With no spawn areas, the fleet keeps its current position.
			rand = new Vector3( transform.position.x, transform.position.y, transform.position.z);
		}else{
			int randArea = Random.Range(0, spawnAreas.Length);
			// The offset spans a square inside the sphere. For example, a radius of 5000 gives
			// ±4000 on x and z around the area centre, with y kept from this transform.
			float bound = spawnAreas[randArea].GetComponent<SphereCollider>().radius - 1000.0f;
			rand = new Vector3( spawnAreas[randArea].position.x+Random.Range(-bound, bound), transform.position.y, spawnAreas[randArea].position.z+Random.Range(-bound, bound) );
		}
		return rand;
	}
	
}
