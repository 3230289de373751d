using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-player wrapper. The owner spawns the player prefab and streams its rigidbody. Other clients
/// spawn an observer prefab and steer it toward the received state.
/// </summary>
public class PlayerManagerNET : Photon.MonoBehaviour
{
	public string playerPrefabPath = "MainPrefabs/Aircrafts/Players";
	public string obsrvrPrefabPath = "MainPrefabs/Aircrafts/Observers";

	public string ownerName;
	public int ownerID;
	public bool isRemote;
	public string playerPrefabName;
	public string obsrvrPrefabName;
	public GameObject player;
	Transform tSeaLevel;

	// This count allow us to know how many timestamps are sent to this object instance.
	int m_TimestampCount;
    
	// player transform
	private Transform playerTransform;

	public Vector3 playerPosition = Vector3.zero;
	public Vector3 correctPlayerPos = Vector3.zero;
	public Quaternion correctPlayerRot = Quaternion.identity;
	public Vector3 correctVelocity = Vector3.zero;
    
	// Player rigidbody
	private Rigidbody playerRigid;
    
    
	private int c;

	// This is the target playback time of the rigid body
	public double m_InterpolationBackTime = 0.1;

	// The server time for which we want to extrapolate the state
	// Extrapolate time = velocity * lag 
	// FIXED: Do NOT try to interpolate, causing ping lag AI plane zigzag
	// What Unity says... but this is not true... at least give it more time...
	public double m_ExtrapolationLimit = 0.5;
    
	// We store twenty states with "playback" information
	State[] m_BufferedState = new State[20];

	// Move item enable flag
	private bool isMove;

	// Network position
	Vector3 dest;

	public AircraftInfo.AircraftType vehicleType;

	private void Start ()
	{
		tSeaLevel = GameObject.FindGameObjectWithTag ("SeaLevel").transform;
		BroadcastMessage ("InstantiateCoroutine", SendMessageOptions.RequireReceiver);

		// Remote player must have
		if (isRemote) {
			// Only on remote copies: first check at 20 s, then every 10 s.
			InvokeRepeating ("CheckMissingPlayerObj", 20f, 10f);
		}
	}

	private void OnPhotonInstantiate (PhotonMessageInfo info)
	{

	}

	private void spawnUnit ()
	{
		// Player has quit
		if (photonView.owner == null) {
			
			if (player) {
				Destroy (player);
			}

			Destroy (gameObject);
			return;
		}

		// Instantiate actor
		if (player == null) {
			BroadcastMessage ("InstantiateCoroutine", SendMessageOptions.RequireReceiver);
		}
	}

	// Check missing player objects
	private void CheckMissingPlayerObj ()
	{
		// If the plane has not been created, try to create the plane
		spawnUnit ();
	}

	// Create player unit 
	private IEnumerator InstantiateCoroutine ()
	{
		// Purge cache
		Resources.UnloadUnusedAssets ();

		// Check if the player is remote one or local one
		isRemote = !photonView.isMine;

		if (isRemote) {
			isMove = false;

			// This is a remote player
			// Note that this values are a set when the object is first instantiated and are no updated afterwards
			object[] objs = photonView.instantiationData;
			// instantiationData is fixed at creation. Slot 0 is the position relative to sea
			// level, slot 1 is the side.
			Vector3 relPos = (Vector3)objs [0];
			transform.position = relPos + tSeaLevel.position;

			int mySide = (int)objs [1];

			var resourceRequest = Resources.LoadAsync (obsrvrPrefabPath + obsrvrPrefabName);

			// Wait until load the resource
			while (!resourceRequest.isDone) {
				yield return new WaitForSeconds (1.0f);
			}

			GameObject preCache = resourceRequest.asset as GameObject;
			yield return new WaitForSeconds (2.0f);


			Debug.Log ("Loading observer resource: " + obsrvrPrefabPath + obsrvrPrefabName);

			// Spawned at the last extrapolated point, which stays at zero until a state arrives.
			player = Instantiate (preCache, dest, transform.rotation) as GameObject;
			player.SetActive (false);
			playerRigid = player.GetComponent<Rigidbody> ();
			if (playerRigid) {
				// Rotation comes only from the stream, so physics must not turn the body.
				playerRigid.freezeRotation = true;
				playerRigid.centerOfMass = Vector3.zero;
			}
			// Copy some info into StateSyncRemote script
			var targetStateSyncRemote = player.GetComponent<StateSyncRemoteNET> ();
			// The observer prefab must carry StateSyncRemoteNET, or this throws.
			targetStateSyncRemote.parentNETManager = gameObject.GetComponent<PlayerManagerNET> ();

			yield return new WaitForSeconds (4.0f);
			player.SetActive (true);

			player.BroadcastMessage ("SetOwnerName", photonView.owner.name, SendMessageOptions.DontRequireReceiver);
			player.BroadcastMessage ("SetObserverMode", SendMessageOptions.DontRequireReceiver);

			player.BroadcastMessage ("SetSide", mySide);


			Debug.Log ("Spawn remote player: " + player.name + " | side: " + mySide);

			playerRigid.position = dest;
			// isMove is set last, so FixedUpdate leaves the object alone until setup is complete.
			isMove = true;
            
		} else {
			Debug.Log ("Loading player resource: " + playerPrefabPath + playerPrefabName);
			Debug.Log("Local player side: " + Global.playerSide);
        
			// Spawn our player
			player = Instantiate (Resources.Load (playerPrefabPath + playerPrefabName), transform.position, transform.rotation) as GameObject;

			player.BroadcastMessage ("SetSide", Global.playerSide);

			var targetStateSync = player.GetComponent<StateSyncNET> ();
			targetStateSync.parentNETManager = gameObject.GetComponent<PlayerManagerNET> ();

			var wpDisplay = FindObjectOfType<ConsumableManagerScript> ();
			if (wpDisplay) {
				wpDisplay.FindConsumableDisplayScript ();
			}

		}

		// Set player global position
		player.transform.position = transform.position;

		// Set player transform
		playerTransform = player.transform;
		playerRigid = player.GetComponent<Rigidbody> ();

        

		// The view ID suffix makes each copy's name distinct, for example "Plane~1001".
		player.name = player.name + "~" + photonView.viewID;

        
		// Pre-load
		Shader.WarmupAllShaders ();

		yield return new WaitForSeconds (0f);
	}

	// Uniy 5 update
	// Our current networking implementation uses a fixed interpolation scheme on the remote clients.
	// Because of that the sender sends position updates only in 100ms interval. 
	// Having occasional jumps on the client is the nature of this simplistic interpolation scheme.
	// Interpolation tells us only what happens in between the states and not when.
	// How it works:
	//	When an update comes in we know the position at -100 ms. 
	// 	At any given frame we know the position 50ms ago, so we are 50ms lagging behind.
	// 	We render the interpolation between the two states we know: 100 ms ago and 50 ms ago.
	// 	Typically this means doing a lerp between the two known states. There is more to it: 
	//	When you have a slow PC or the render framerate is otherwise unstable you may even adjust the multiplier 
	//	in the lerp so it will catch up more quickly.
	// Unity 5
	private void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		// Send data to server
		if (stream.isWriting && !isRemote) {
			// Send data through network
			if (playerTransform) {
				// Nothing is written until the player exists. Position is sent relative to this
				// object and the receiver adds its own position back. Write and read order must
				// stay position, rotation, velocity.
				stream.SendNext (playerRigid.position - transform.position);
				stream.SendNext (playerRigid.rotation);
				stream.SendNext (playerRigid.velocity);
			}
		} else if (isRemote) {
			Vector3 syncPosition = Vector3.zero;
			Vector3 syncVelocity = Vector3.zero;
			Quaternion syncRotation = Quaternion.identity;
            
			// Receive remote position
			syncPosition = (Vector3)stream.ReceiveNext () + transform.position;
			syncRotation = (Quaternion)stream.ReceiveNext ();
			syncVelocity = (Vector3)stream.ReceiveNext ();

			// Record current state in slot 0
			State state;
			state.timestamp = info.timestamp;
			state.pos = syncPosition;
			state.velocity = syncVelocity;
			state.rot = syncRotation;
			state.angularVelocity = Vector3.zero;
			// Only slot 0 is used. Each update overwrites the last, so motion is extrapolated from
			// the newest state alone.
			m_BufferedState [0] = state;
		}
	}
    
	private void FixedUpdate ()
	{
		// Vehicle types not listed here get no remote motion.
		switch (vehicleType) {
		case AircraftInfo.AircraftType.land_fighter:
		case AircraftInfo.AircraftType.carrier_fighter:
		case AircraftInfo.AircraftType.bomber:
			aircraft_dynamic ();
			break;
            
		case AircraftInfo.AircraftType.aa:
		case AircraftInfo.AircraftType.tank:
		case AircraftInfo.AircraftType.infantry:
		case AircraftInfo.AircraftType.naval:
			ground_naval_dynamic ();
			break;
            
		}
	}

	public float dist;

	// Ground remote player dynamic
	private void ground_naval_dynamic ()
	{
		State state = m_BufferedState [0];

		// Use timestamp to compute the position of where the object should be now
		float passed = (float)(PhotonNetwork.time - state.timestamp);

		// Ground units extrapolate over half the elapsed time. At 10 m/s with 0.2 s elapsed, that
		// puts them 1 m ahead rather than 2.
		dest = state.pos + state.velocity * (passed / 2f);
        
		if (isMove && isRemote && playerTransform != null) {
			dist = Vector3.Distance (playerRigid.position, dest);

			// Cannot recieve data, need to hide model
			if (dest == Vector3.zero) {
				player.SetActive (false);
				return;
			} else {
				player.SetActive (true);
			}

			float g;
			float v = Mathf.Max (state.velocity.magnitude, 0.0001f);
			// The blend grows with the fifth power of the distance and Lerp clamps it at 1. At
			// dist 2, dt 0.02 and v 10 it is 0.064. At dist 5 it reaches 6.25, so the unit snaps.
			g = Mathf.Pow (dist, 5.0f) * Time.deltaTime / v;

			// A gap of 200 or more is left for 100 fixed steps, 2 s at the default 0.02 s step,
			// and then snapped. Coming back within range resets the count.
			if (dist < 200f) {
				playerRigid.position = Vector3.Lerp (playerRigid.position, dest, g);
				c = 0;
			} else {
				c++;
				if (c >= 100) {
					playerRigid.position = dest;
					c = 0;
				}
			}

			playerRigid.rotation = Quaternion.Lerp (playerRigid.rotation, state.rot, Time.deltaTime * 4f);
			// Copying velocity keeps physics moving the body between corrections.
			playerRigid.velocity = state.velocity;
		}
	}
    
	// Aircraft remote player dynamic
	private void aircraft_dynamic ()
	{
		State state = m_BufferedState [0];

		// Use timestamp to compute the position of where the object should be now
		float passed = (float)(PhotonNetwork.time - state.timestamp);

		// Aircraft extrapolate over the full elapsed time.
		dest = state.pos + state.velocity * passed;

		if (isMove && isRemote && playerTransform != null) {
            
			float dist = Vector3.Distance (playerRigid.position, dest);

			// Cannot recieve data, need to hide model
			if (dest == Vector3.zero) {
				player.SetActive (false);
				return;
			} else {
				player.SetActive (true);
			}

			float d;
			float v = Mathf.Max (state.velocity.magnitude, 0.01f);
			// Linear blend: dist 10, dt 0.02 and v 100 give 0.002 per step.
			d = dist * Time.deltaTime / v;

			if (dist < 200f) {
				playerRigid.position = Vector3.Lerp (playerRigid.position, dest, d);
				c = 0;
			} else {
				c++;
				if (c >= 100) {
					playerRigid.position = dest;
					c = 0;
				}
			}
            
			playerRigid.rotation = Quaternion.Lerp (playerRigid.rotation, state.rot, Time.deltaTime * 5f);
			playerRigid.velocity = state.velocity;
		}
	}

	// Accelerometer calibration
	private void AccelerometerCalibrate ()
	{
		player.BroadcastMessage ("AccelerometerCalibrate", SendMessageOptions.DontRequireReceiver);
	}

	// Pause and Resume
	private void GamePause ()
	{
		// Sent without DontRequireReceiver and with no null check, so the player must exist and
		// handle it.
		player.BroadcastMessage ("GamePause");
	}

	private void GameResume ()
	{
		player.BroadcastMessage ("GameResume");
	}
    
	// When Player Destroyed
	private void OnDestroy ()
	{
		Destroy (player);
	}
    
	// Actor has been destroyed
	private void PlayerDestroyed ()
	{
		if (gameObject) {
			// Network destroy removes this wrapper on all clients, and OnDestroy then removes each
			// client's player.
			PhotonNetwork.Destroy (gameObject);
		}
	}


	// Game restarted
	private void GameRestart (Transform tSpawnSpot)
	{
		if (player) {
            
			player.transform.position = tSpawnSpot.position;
			player.transform.rotation = tSpawnSpot.rotation;
			player.BroadcastMessage ("GameRestart");
		}

	}

	// Set home transforom
	private void SetHome (Transform home)
	{
		if (player) {
			player.BroadcastMessage ("SetHome", home, SendMessageOptions.DontRequireReceiver);
		}
	}

	// We store twenty states with "playback" information
	// Outdated
	internal struct State
	{
		// The tick / timestamp at which this state was received
		internal double timestamp;
        
		// The position of the object
		internal Vector3 pos;
        
		// The velocity of the object at the time
		internal Vector3 velocity;
        
		// The rotation of the object
		internal Quaternion rot;
        
		// The angular velocity of the object
		internal Vector3 angularVelocity;
	};

}
