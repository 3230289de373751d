/*
 * Spawns one AI actor as a child of this object and relays its damage and waypoint events to other
 * clients over Photon RPCs. Start schedules spawnUnit at 5 s, which sends the Instantiate message.
 * That coroutine reads the spawn data when online, creates the actor inactive and takes waypoints
 * from the AIGroupSpawnNET with the same team. It then activates the actor and pushes settings to
 * it in two stages, 5 s apart. isAct, set by SlowStart at 10 s, gates most outgoing damage RPCs,
 * and SlowUpdate polls every 2 s to tear the whole AI down once the actor is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIManagerNET : Photon.MonoBehaviour
{
	public GameObject actorPrefab;
	public GameObject actor;

	public bool isRemote;
	public float InitialSpeed;
	public bool isAct;

	Transform t;
	Transform tSeaLevel;

	// Sync with actor: these variables will be sent to actor through BroadcastMessage
	public WayPoint_AI[] waypoints;
	public float skillLevel;
	public int wpIndex;
	public float fuelLoadPercent;
	public string teamID;
	public int skinSelect;

	// Use this for initialization
	private void Awake ()
	{
		isAct = false;
	}

	// Use this for initialization
	private void Start ()
	{
		tSeaLevel = GameObject.FindGameObjectWithTag ("SeaLevel").transform;
		t = transform;
		Invoke ("spawnUnit", 5f);
		Invoke ("SlowStart", 10f);
	}

	private void SlowStart ()
	{
		isAct = true;
	}


	// Set AI navigation related setting
	private void SetWaypoints (WayPoint_AI[] _waypoints)
	{
		waypoints = _waypoints;
	}

	// Set AI skill level
	private void SetSkillLevel (float _skillLevel)
	{
		skillLevel = _skillLevel;
	}


	// Set AI weapon select index
	private void SetAIWeapon (int _wpIndex)
	{
		wpIndex = _wpIndex;
	}

	// Set AI team id
	private void SetTeamID (string _teamID)
	{
		teamID = _teamID;
	}

	// Set home transform for planes
	private void SetHome (Transform tHome)
	{
		if (actor) {
			actor.BroadcastMessage ("SetHome", tHome, SendMessageOptions.DontRequireReceiver);	
		}
	}

	private void spawnUnit ()
	{
		// Instantiate actor
		if (actor == null) {
			// RequireReceiver makes Unity log an error if nothing on this object handles
			// Instantiate, the coroutine below.
			BroadcastMessage ("Instantiate", SendMessageOptions.RequireReceiver);
		}
	}

	private IEnumerator Instantiate ()
	{
		t = transform;
		isRemote = !photonView.isMine;

		var objs = photonView.instantiationData;

		// The instantiation data is ordered as team id, skill level, weapon index, position,
		// rotation, fuel fraction and skin. Offline, these fields keep whatever was set before.
		if (!PhotonNetwork.offlineMode) {
			teamID = (string)objs [0];
			skillLevel = (float)objs [1];
			wpIndex = (int)objs [2];
			// The position is stored relative to sea level. For example, (0,100,0) with sea level
			// at y = -5 places the AI at y = 95.
			t.position = (Vector3)objs [3] + tSeaLevel.position;
			t.rotation = (Quaternion)objs [4];
			fuelLoadPercent = (float)objs [5];
			skinSelect = (int)objs [6];
		}

		// Spawn AI actor
		actor = Instantiate (actorPrefab, t.position, t.rotation) as GameObject;
		// BroadcastMessage does not reach inactive objects, so all the settings below are sent
		// only after SetActive(true).
		actor.SetActive (false);
		actor.transform.parent = transform;

		// Instantiate speed if it has rigidbody
		if (InitialSpeed > 0f && actor.GetComponent<Rigidbody> () != null) {
			actor.GetComponent<Rigidbody> ().velocity = actor.transform.forward * InitialSpeed;
		}

		var aiGroups = FindObjectsOfType<AIGroupSpawnNET> ();
		// The first group with a matching team wins. If none matches, waypoints keeps its earlier
		// value.
		foreach (var group in aiGroups) {
			if (group.teamID == teamID) {
				waypoints = group.wayPoints;
				break;
			}
		}

		yield return new WaitForSeconds (5f);
		actor.SetActive (true);

		// Send message to actor
		actor.BroadcastMessage ("SetWaypoints", waypoints);
		actor.BroadcastMessage ("SetTeamID", teamID);
		actor.BroadcastMessage ("SetSkillLevel", skillLevel);
		actor.BroadcastMessage ("SetAIWeapon", wpIndex);
		// Passes this manager's GameObject so the actor can connect back to it.
		actor.BroadcastMessage ("RequestSyncConnnect", gameObject, SendMessageOptions.DontRequireReceiver);

		yield return new WaitForSeconds (5f);
		actor.BroadcastMessage ("SetFuelLoadPercent", fuelLoadPercent);
		actor.BroadcastMessage ("applySkin", skinSelect);

		// Polling starts only after the actor exists, so a null actor during spawning never
		// triggers destruction.
		InvokeRepeating ("SlowUpdate", 2.0f, 2.0f);

		yield return new WaitForSeconds (0f);
	}

	// Check every two seconds
	private void SlowUpdate ()
	{
		// If the actor has been destroyed, destory the whole AI
		if (actor == null) {
			if (PhotonNetwork.offlineMode) {
				// Offline, the handler is called directly. Online, every client runs it, but only
				// the master destroys the networked object.
				RPC_Destroyed ();
			} else {
				photonView.RPC ("RPC_Destroyed", PhotonTargets.All);
			}
		}
	}


	// Explode to all other players
	private void Explode_REMOTE ()
	{
		if (!isAct) {
			return;
		}
		// Explosions are sent only by the master. Part and engine events below are sent by any
		// client once isAct is set.
		if (PhotonNetwork.isMasterClient) {
			photonView.RPC ("RPC_Explode", PhotonTargets.Others);
		}
	}

	[PunRPC]
	private void RPC_Explode ()
	{
		if (actor) {
			actor.BroadcastMessage ("ExecuteExplode");
		}
	}


	// Break away other players
	public void _BreakAway (string partName)
	{
		if (!isAct) {
			return;
		}
        
		photonView.RPC ("RPC_BreakAway", PhotonTargets.Others, partName);
	}
    
	[PunRPC]
	private void RPC_BreakAway (string partName, PhotonMessageInfo info)
	{
		if (actor) {
			actor.BroadcastMessage ("REMOTE_BreakAway", partName, SendMessageOptions.DontRequireReceiver);
		}
	}


	// Engine damage
	private void _EngineDamage (string EngineName)
	{
		if (!isAct) {
			return;
		}
        
		photonView.RPC ("RPC_EngineDamage", PhotonTargets.Others, EngineName);
	}
    
	[PunRPC]
	private void RPC_EngineDamage (string partName, PhotonMessageInfo info)
	{
		if (actor) {
			actor.BroadcastMessage ("REMOTE_EngineDamage", partName, SendMessageOptions.DontRequireReceiver);
		}
	}


	// Engine failed
	private void _EngineFailed (string engineName)
	{
		if (!isAct) {
			return;
		}
		photonView.RPC ("RPC_EngineFailed", PhotonTargets.Others, engineName);
	}
    
	[PunRPC]
	private void RPC_EngineFailed (string partName, PhotonMessageInfo info)
	{
		if (actor) {
			actor.BroadcastMessage ("REMOTE_EngineFailed", partName, SendMessageOptions.DontRequireReceiver);
		}
	}


	private string propName = string.Empty;

	private void ExecutePropDamage_NAME (string partName)
	{
		// Must be called before ExecutePropDamage_REMOTE, which sends nothing while this name is
		// still empty.
		propName = partName;
	}

	private void ExecutePropDamage_REMOTE ()
	{
		if (!isAct) {
			return;
		}
                
		if (propName != string.Empty) {
			// Targets All, so the sender's own actor also receives the prop damage.
			photonView.RPC ("RPC_ExecutePropDamage_REMOTE", PhotonTargets.All, propName);
		}
	}
    
	[PunRPC]
	private void RPC_ExecutePropDamage_REMOTE (string partName, PhotonMessageInfo info)
	{
		if (actor) {
			actor.BroadcastMessage ("ExecutePropDamage_NAME", partName, SendMessageOptions.DontRequireReceiver);
		}
	}

	// AI sync
	private void Sync_AI_Waypoint (int waypointIndex)
	{
		// Unlike the damage relays, this is not gated by isAct.
		photonView.RPC ("RPC_Sync_AI_Waypoint", PhotonTargets.Others, waypointIndex);
	}
    
	[PunRPC]
	private void RPC_Sync_AI_Waypoint (int waypointIndex, PhotonMessageInfo info)
	{
		if (actor) {
			actor.BroadcastMessage ("Sync_AI_Waypoint_REMOTE", waypointIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
  
    
	[PunRPC]
	private void RPC_Destroyed ()
	{
		if (actor) {
			actor.BroadcastMessage ("TotalDamage");
		}

		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Destroy (gameObject);
		}
	}

	private void OnDestroy ()
	{
		Destroy (actor);
	}
}
