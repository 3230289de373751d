/*
 * Runs a flight scene's session lifecycle through Unity messages. Awake drops any Photon
 * connection, then Start loads the settings singletons and broadcasts GameStart, which this class
 * also receives. GameStart either connects to the selected region or switches Photon to offline
 * mode and raises OnJoinedRoom itself. ClearedToSpawn instantiates the networked aircraft into
 * player, which pause, resume and calibration messages are then forwarded to. GameStop destroys
 * the terrain and, one second later, leads to OnDisconnectedFromPhoton, which picks the next
 * scene.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	public bool isRestart;
	
	public GameObject terrainGameObj;
	
	public CameraManager cameraManager;
	
	public GameObject player;
	
	public bool alwaysPlayOnline;
	public bool overRidePlayMode;
	
	public GameObject UIInFlightPanel;
	
	public GameObject[] spawnSpots;
	
	private long pauseTime;
	private int pauseCount;
	
	public string gameVersion;

	
	void Awake()
	{
		PhotonNetwork.Disconnect();
	}

	void Start()
	{
		Shader.WarmupAllShaders();
		
		gameVersion = Global.composeGameVersion();

		// Singletons
		GlobalGameSession.reset();
		GlobalPilotProfile._LoadSettings();
		GlobalGraphics._LoadSettings();
		GlobalInput._LoadSettings();
		GlobalNetwork.LoadSettings();
		
		Debug.Log(gameVersion);
		
		// BroadcastMessage reaches every component on this object and its children, this class's
		// own GameStart included, so all settings are loaded before connecting begins.
		BroadcastMessage("GameStart");
	}
	
	void OnDestroy()
	{
		Global.PreviousSceneName = Application.loadedLevelName;
	}
	
	/// <summary>
	/// Offline sessions ignore pausing; online, pausing records the time as a file time and drops
	/// the connection.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(PhotonNetwork.offlineMode)
			return;
		
		Debug.Log("Game suspended");
		
		if(pause){
			pauseTime = System.DateTime.Now.ToFileTime();
			PhotonNetwork.Disconnect();
		}
		else{
		}
	}
	
	void PlayerDestroyed()
	{
		cameraManager.ActiveCamera(1);
	}

	
	void GameStart()
	{
		Debug.LogWarning("GameManager STEP 3 => GameStart");
		Debug.Log("Send rate: " + PhotonNetwork.sendRate);
		Debug.Log("Send rate On Serialize: " + PhotonNetwork.sendRateOnSerialize);
		
		BroadcastMessage("GameConnect");
		
		//------
		if(Global.playOnlineMode)
		{
			PhotonNetwork.autoJoinLobby = true;
			
			PhotonNetwork.sendRate = GlobalNetwork.sendRate;
			PhotonNetwork.sendRateOnSerialize = GlobalNetwork.sendRateOnSerialize;
        	
			// The profile is reloaded here so the callsign read below is current.
			GlobalPilotProfile._LoadSettings();
			
			if(MilitaryUnitManager.myUnitTag == string.Empty){
				// Only the first 20 characters of the callsign are kept: a 25-character callsign
				// loses its last 5, and with unit tag "abc" the name becomes that prefix plus " <<
				// ABC >>".
				PhotonNetwork.playerName = GlobalPilotProfile.profileCallsign.Substring(0, Mathf.Min(20, GlobalPilotProfile.profileCallsign.Length));
			}
			else{
				PhotonNetwork.playerName = GlobalPilotProfile.profileCallsign.Substring(0, Mathf.Min(20, GlobalPilotProfile.profileCallsign.Length)) + " << " + MilitaryUnitManager.myUnitTag.ToUpper() + " >>";
			}

			// The authentication user id joins a random integer from -100000 up to 99999 with the
			// seconds since startup, giving for example "4521_12.5".
			PhotonNetwork.AuthValues = new AuthenticationValues(UnityEngine.Random.Range(-100000, 100000).ToString() + "_" + Time.time.ToString());
			
			PhotonNetwork.ConnectToRegion(GlobalGamePlayRegionController.selected_region_code, gameVersion);
		}
		else
		{
			Debug.Log("Running offline mode");
			
			// With InstantiateInRoomOnly off and offlineMode on, PhotonNetwork.Instantiate in
			// Spawn works without a server; OnJoinedRoom is broadcast by hand so join handlers
			// still run offline.
			PhotonNetwork.InstantiateInRoomOnly = false;
			PhotonNetwork.offlineMode = true;
			BroadcastMessage("OnJoinedRoom");
		}
		
		// Camera 0 is used when outside views are disabled; otherwise camera 1, the same camera
		// PlayerDestroyed switches to.
		if(GlobalNetwork.isNoOutsideView)
		{
			cameraManager.ActiveCamera(0);
		}
		else
		{
			cameraManager.ActiveCamera(1);
		}
	}
	
	void GamePause()
	{
		Debug.Log("Game Pause");
		
		// player stays null until ClearedToSpawn runs, and Unity's object test is also false once
		// it is destroyed.
		if(player)
		{
			player.BroadcastMessage("GamePause");
		}
	}
	
	void GameResume()
	{
		Debug.Log("Game Resume");
		
		if(player)
		{
			player.BroadcastMessage("GameResume");
		}
	}

	
	void GameStop()
	{
		GameObject playerGO = GameObject.FindGameObjectWithTag("Player");
		
		if (playerGO)
		{
			playerGO.BroadcastMessage("CrashReport");
		}
		
		Destroy(terrainGameObj);
		
		// LateGameStop runs one second after the terrain is destroyed.
		Invoke("LateGameStop", 1f);
	}

	void LateGameStop()
	{
		if(PhotonNetwork.offlineMode)
		{
			// Offline there is no connection to drop, so the scene-change handler is called
			// directly; online it is left to Photon's disconnect callback.
			OnDisconnectedFromPhoton();
		}else{
			PhotonNetwork.Disconnect();
		}
	}

	
	void GameRestart()
	{
	}
	
	
	void OnDisconnectedFromPhoton()
	{
		BroadcastMessage("DisconnectedFromPhoton", SendMessageOptions.DontRequireReceiver);
		
		Debug.Log("Disconnected From Photon");
		
		// isRestart reloads the current scene once and is cleared first; otherwise the coop
		// campaign or the main menu is loaded.
		if(isRestart)
		{
			isRestart = false;
			Application.LoadLevel(Application.loadedLevel);
		}
		else if(GlobalGameSession.returnToCoopScene)
			Application.LoadLevel("MultiplayerCampaign");
		else
			Application.LoadLevel("MainUI");
	}
	
	void OnConnectionFail()
	{
	}
	
	void OnPhotonJoinRoomFailed()
	{
		// A failed join or room creation ends the session through the same disconnect path.
		PhotonNetwork.Disconnect();
	}
	
	void OnPhotonCreateRoomFailed()
	{
		PhotonNetwork.Disconnect();
	}
	
	void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		GlobalGameSession.displaySummaryPanel = false;
		// The failure cause is stored as text and the summary panel is suppressed.
		NetworkIssueController.networkErrorString = cause.ToString(); 
	}
	
	void ClearedToSpawn(Transform spawnSpot)
	{
		player = Spawn(spawnSpot);
	}
	
	public GameObject Spawn(Transform spawnSpot)
	{
		GameObject spawnedPlane = null;
		
		// An object tagged SeaLevel must exist in the scene, since its transform is read without a
		// check.
		Transform seaLevelGO = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		
		object[] objData = new object[2];
		// Instantiation data carries the spawn offset from sea level and the side; a spawn at y
		// 1200 over sea level at y 200 with equal x and z gives (0, 1000, 0).
		objData[0] = spawnSpot.position - seaLevelGO.position;
		objData[1] = Global.playerSide;
		
		spawnedPlane = PhotonNetwork.Instantiate(Global.PlayerAircraftName + "_network", spawnSpot.position, spawnSpot.rotation, 0, objData);
		
		return spawnedPlane;
	}
	
	void TouchTap(string source)
	{
		// Only "tapCenter" calibrates; the broadcast reaches AccelerometerCalibrate below, which
		// forwards it to the spawned aircraft.
		if(source == "tapCenter")
		{
			BroadcastMessage("AccelerometerCalibrate");
		}
	}
	
	void AccelerometerCalibrate()
	{
		if(player)
		{
			player.BroadcastMessage("AccelerometerCalibrate");
		}
	}
}
