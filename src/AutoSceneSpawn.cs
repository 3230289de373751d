/*
 * On the master client, spawns a Photon scene object after a delay. It can also respawn that
 * object every 60 seconds once it is gone, or destroy this spawner when it is gone. Both of those
 * checks test the shared sceneObj field for null.
 */
using UnityEngine;

public class AutoSceneSpawn : MonoBehaviour {
	public bool isOfflineOnly;
	public float delaySpawn = 5.0f;
	public GameObject objectNetworkPrefab;
	public float randomDelay;

	public int primaryTargetSideCode;
	
	[HideInInspector]
	public GameObject sceneObj;

	public bool autoRespawnWhenDestroyed;
	public bool autoRespawnAct;
	public bool autoDestroy;

	public Transform[] wayPoints;

	public float skillIndex = 1;

	private Transform tSeaLevel;

	// Use this for initialization
	void Start () {
		// Destroy is deferred to the end of the frame, so the Invoke and tag lookup below still
		// run.
		if(isOfflineOnly && !PhotonNetwork.offlineMode) {
			Destroy(this.gameObject);
		}	
        // With delaySpawn 5 and randomDelay 2, the first spawn comes between 8 and 10 seconds
        // after Start.
        Invoke("SlowStart", 3 + delaySpawn + Random.Range(0, randomDelay));

        tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;

    }

	void AutoRespawn() {
		autoRespawnAct = true;
		if(sceneObj == null) {
			SpawnSceneObj();
		}
	}

	void AutoDestroy() {
		if(sceneObj == null) {
			Destroy(this.gameObject);
		}
	}

	void SlowStart () {
		SpawnSceneObj();
	
		if(autoRespawnWhenDestroyed) {
			InvokeRepeating("AutoRespawn", 60.0f, 60.0f);
		}
	}

	void SpawnSceneObj() {
        if(PhotonNetwork.isMasterClient) {

            object[] datas = new object[4];
            datas[0] = this.transform.rotation;
            // The position is sent as an offset from the SeaLevel object found in Start.
            datas[1] = this.transform.position - tSeaLevel.position;
            datas[2] = PhotonNetwork.time;
            datas[3] = primaryTargetSideCode;

            sceneObj = PhotonNetwork.InstantiateSceneObject (objectNetworkPrefab.name, transform.position, transform.rotation, 0, datas);

			sceneObj.transform.position = this.transform.position;
			sceneObj.transform.rotation = this.transform.rotation;

			// The waypoints and skill index are sent only when at least one waypoint is set.
			if (wayPoints.Length > 0) {
				sceneObj.BroadcastMessage ("SetActionWaypoint", wayPoints);
				sceneObj.BroadcastMessage ("SetSkillIndex", skillIndex);

			}

			if(autoDestroy) {
				InvokeRepeating("AutoDestroy",5.0f, 2.0f);
			}
		}
	}
}
