/*
 * Spawns networked AI units from a list of prefabs across a set of spawn points, throttled by a
 * repeating timer. Start registers SlowUpdate to run repeatedly and clears leftover tagged units
 * if this client is master. Each tick, only the master client spawns, and only while the live
 * count is under maxCurrentCount and the pool in maxAvailable is not spent. Each tick also
 * recounts live units from the tag of the first prefab. That recount feeds the next tick's limit
 * check.
 */
using UnityEngine;

	public class AI_Multiplayer_Boss_Controller : MonoBehaviour
{
    // State & Scene Limits
    public int DisableIfPlayerSide;
	public bool DisableOnMultiplayer;
    public GameObject[] AI_network_prefab;
    public Transform[] spawnSpots;
    public int maxCurrentCount = 3;
    public int maxAvailable = 10;
    public float randomSpawnRadius = 100;
    public int currentCount;
    public Transform tHome;

    public bool useInstantiateSceneObject = true;

    Transform spawnSpot;
    int spawnIndex;
    public float delayTime = 0.5f;

    int orgAvail;


    void Reset_AIs()
    {
        // Restores the spawn pool to the size recorded in Start.
        maxAvailable = orgAvail;
    }

    // Use this for initialization
    void Start()
    {
		// With DisableOnMultiplayer set, an online session exits here, so SlowUpdate is never
		// scheduled and orgAvail is left unset.
		if (DisableOnMultiplayer && PhotonNetwork.offlineMode == false) {
			return;
		}

        InvokeRepeating("SlowUpdate", delayTime, delayTime);
        // Records the starting pool so Reset_AIs can restore it after SlowUpdate has drawn it
        // down.
        orgAvail = maxAvailable;		
		 
		// Local Clean up
		if (PhotonNetwork.isMasterClient) { 
			// Every unit is found by the tag of the first prefab, so all prefabs in the array are
			// expected to share that tag.
			GameObject[] GM_list = GameObject.FindGameObjectsWithTag(AI_network_prefab[0].tag);
			foreach (GameObject GM_ref in GM_list) {
				PhotonNetwork.Destroy(GM_ref);
			}
		}
    }
	
	// For Bosses
	void InitMission()
	{
		// Trigger existing AI units
        GameObject[] GM_list = GameObject.FindGameObjectsWithTag(AI_network_prefab[0].tag);
		foreach (GameObject GM_ref in GM_list) {
			// Sends spawnUnit to each tagged unit and to all of its children.
			GM_ref.BroadcastMessage("spawnUnit");
		}		
	}
	

    void SlowUpdate()
    {
        // Skips the whole tick for the configured side, including the recount at the end.
        if (DisableIfPlayerSide == Global.playerSide)
        {
            return;
        }

        if (currentCount < maxCurrentCount && PhotonNetwork.isMasterClient && maxAvailable > 0)
        {
            // Spawn points are used in turn: with three spots the order is 0, 1, 2, 0, and so on.
            spawnSpot = spawnSpots[spawnIndex];
            spawnIndex++;
            if (spawnIndex >= spawnSpots.Length)
            {
                spawnIndex = 0;
            }

            maxAvailable--;

            // The offset lies in a square centred on the spot, on the ground plane only: a radius
            // of 100 gives x and z each between -50 and 50.
            Vector3 RandomOffset = new Vector3(Random.Range(-randomSpawnRadius / 2, randomSpawnRadius / 2),0 ,Random.Range(-randomSpawnRadius / 2, randomSpawnRadius / 2));

			// For Prefab Buffer
			if (useInstantiateSceneObject) {
	            
                // Instantiation data passed to the spawned unit: the spot's name, the offset and
                // the network time.
                object[] data = new object[]
                {
                    spawnSpot.name,
                    RandomOffset,
					PhotonNetwork.time
                };
                
				// Creates a room-owned scene object from a randomly chosen prefab rather than one
				// owned by this client.
				GameObject objRef = PhotonNetwork.InstantiateSceneObject(AI_network_prefab[Random.Range(0, AI_network_prefab.Length)].name, spawnSpot.position + RandomOffset, spawnSpot.rotation, 0, data);
                if (tHome)
                {
                    objRef.BroadcastMessage("SetHome", tHome, SendMessageOptions.DontRequireReceiver);
                }

            }
            else
            {
                object[] data = new object[]
                {
                    spawnSpot.name,
                    RandomOffset,
                    PhotonNetwork.time
                };
                

				// Same spawn as above, but the object is owned by this client.
				GameObject objRef = PhotonNetwork.Instantiate(AI_network_prefab[Random.Range(0, AI_network_prefab.Length)].name, spawnSpot.position + RandomOffset, spawnSpot.rotation, 0, data);
                if (tHome)
                {
                    objRef.BroadcastMessage("SetHome", tHome, SendMessageOptions.DontRequireReceiver);
                }

            }
            
        }

        // Runs on every client, so currentCount stays current even where no spawning happens.
        currentCount = GameObject.FindGameObjectsWithTag(AI_network_prefab[0].tag).Length;
    }

}
