using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerTests : GameTest, System.IDisposable
{
	const CloudRegionCode Region = CloudRegionCode.eu;
	const string Version = "WW2_1.0_test";

	// The game's statics these tests set, put back after each test for the other test files.
	readonly int side = Global.playerSide;
	readonly bool online = Global.playOnlineMode;
	readonly string aircraftName = Global.PlayerAircraftName, aircraftType = Global.PlayerAircraftType, url = VelnodexCloudAPI.URL;
	readonly AircraftInfo.AircraftType playerAircraftType = GlobalGamePlayInterface.playerAircraftType;
	readonly GlobalGamePlayInterface.GameDiffMode diffMode = GlobalGamePlayInterface.gameDiffMode;
	readonly bool[] rules = { GlobalNetwork.isAllowCollisions, GlobalNetwork.isAllowFriendlyFires, GlobalNetwork.isNoDamage,
		GlobalNetwork.isUnlimitedAmmo, GlobalNetwork.isUnlimitedFuel, GlobalNetwork.isNoHUD };

	public void Dispose()
	{
		Global.playerSide = side;
		Global.playOnlineMode = online;
		Global.PlayerAircraftName = aircraftName;
		Global.PlayerAircraftType = aircraftType;
		VelnodexCloudAPI.URL = url;
		GlobalGamePlayInterface.playerAircraftType = playerAircraftType;
		GlobalGamePlayInterface.gameDiffMode = diffMode;
		GlobalNetwork.isAllowCollisions = rules[0]; GlobalNetwork.isAllowFriendlyFires = rules[1]; GlobalNetwork.isNoDamage = rules[2];
		GlobalNetwork.isUnlimitedAmmo = rules[3]; GlobalNetwork.isUnlimitedFuel = rules[4]; GlobalNetwork.isNoHUD = rules[5];
		GlobalGameSession.displaySummaryPanel = false;
	}

	// Connects to the region's lobby, as GameManager.GameStart does.
	static void Connect()
	{
		PhotonNetwork.ConnectToRegion(Region, Version);
		Engine.Step(0.02f);
	}

	// This client creates a room and is its master.
	static void CreateRoomAsMaster()
	{
		Connect();
		PhotonNetwork.CreateRoom("room", new RoomOptions { MaxPlayers = 8 }, null);
		Engine.Step(0.02f);
	}

	// Another player made the room (and is its master); this client joins it.
	static PhotonPlayer JoinRoomOfRemoteMaster()
	{
		Connect();
		PhotonNetwork.AddLobbyRoom(Region, Version, "room", new RoomOptions { MaxPlayers = 8 }, "Master");
		PhotonNetwork.JoinRoom("room");
		Engine.Step(0.02f);
		return PhotonNetwork.masterClient;
	}

	// Another player joins this client's room on a side, as the server would tell it.
	static PhotonPlayer RemotePlayer(string name, int side)
	{
		var p = PhotonNetwork.AddRemotePlayer(name);
		p.SetCustomProperties(new Hashtable { { "mySide", side } });
		return p;
	}

	static GameObject Tagged(string name, string tag, Vector3 position = default(Vector3))
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		return go;
	}

	// The scene's flight environment: network view, network game manager and room manager with its chat.
	static GameObject FlightEnvironment(out ChatVik chat)
	{
		var env = Tagged("FlightEnvironment", "FlightEnvironment");
		env.AddComponent<PhotonView>();
		env.AddComponent<GameManagerNET>();
		var chatGo = new GameObject("Chat");
		chatGo.transform.SetParent(env.transform);
		chat = chatGo.AddComponent<ChatVik>();
		chat.textChat = chatGo.AddComponent<Text>();
		env.AddComponent<RoomManagerNET>().chatBraretia = chat;
		return env;
	}


	// The message box above the panels, as the scene holds it.
	static MessageBoxCaller MessageBox(GameObject above)
	{
		var box = above.AddComponent<MessageBoxCaller>();
		box.boxPanel = new GameObject("BoxPanel");
		box.messageText = Child<Text>(box.boxPanel, "Message");
		box.okButton = new GameObject("OK"); box.yesButton = new GameObject("Yes");
		box.noButton = new GameObject("No"); box.cancelButton = new GameObject("Cancel");
		box.inputField = Child<InputField>(box.boxPanel, "Input");
		return box;
	}

	// The room-select panel under the flight environment, with its toggles and list.
	static RoomSelectPanelController RoomSelectPanel(GameObject env)
	{
		MilitaryUnitManager.myUnitID = MilitaryUnitManager.myUnitRoleId = string.Empty;
		IAP_Subs_Manager.currentSubLevel = IAP_Subs_Manager.SubLevel.None;
		var panel = Child<RoomSelectPanelController>(env, "RoomSelectPanel");
		var go = panel.gameObject;
		panel.toggleSmallRoom = Child<Toggle>(go, "Small");
		panel.toggleSmallRoom.isOn = true;
		panel.toggleMediumRoom = Child<Toggle>(go, "Medium");
		panel.toggleLargeRoom = Child<Toggle>(go, "Large");
		panel.toggleVeryLargeRoom = Child<Toggle>(go, "VeryLarge");
		panel.togglePrivateRoom = Child<Toggle>(go, "Private");
		panel.toggleInviteMember = Child<Toggle>(go, "Invite");
		panel.textPasscode = Child<Text>(go, "Passcode");
		panel.txtCreateRoomButtonText = Child<Text>(go, "CreateRoomText");
		panel.roomListPanel = new GameObject("RoomList");
		panel.roomListPanel.transform.SetParent(go.transform);
		panel.uiLoadingPanel = new GameObject("Loading");
		var row = new GameObject("RoomItem");
		row.AddComponent<RoomItemController>();
		Child<Text>(row, "Label");
		panel.roomItemPrefab = Engine.Prefab(row);
		return panel;
	}

	static RoomOptions ListedRoom(int side1Players, int side2Players)
	{
		return new RoomOptions { MaxPlayers = 8, CustomRoomProperties = new Hashtable { { "1", side1Players }, { "2", side2Players } },
			CustomRoomPropertiesForLobby = new[] { "1", "2" } };
	}

	// J29: the room list shows each open room with its sides; a tap on a row joins that room, and
	// Proceed joins a public room where the player's side has room.
	[Fact]
	public void Room_list_shows_sides_and_the_player_joins_a_balanced_room()
	{
		Global.playerSide = 2;
		ChatVik chat;
		var env = FlightEnvironment(out chat);
		var panel = RoomSelectPanel(env);
		PhotonNetwork.AddLobbyRoom(Region, Version, "1.5~Ace~~", ListedRoom(4, 1), "Ace");
		PhotonNetwork.AddLobbyRoom(Region, Version, "2.5~Bob~(Private)~1234", ListedRoom(1, 0), "Bob");
		Connect();
		Engine.Step(0.02f);

		var rows = panel.roomListPanel.GetComponentsInChildren<RoomItemController>();
		Assert.Equal(2, rows.Length);
		Assert.Contains("By [Ace]  - (4 Allies vs 1 Axis ) - 1 of 8 max ", rows[0].GetComponentInChildren<Text>().text);
		Assert.Equal("Join Random Room\nCreate Private Room", panel.txtCreateRoomButtonText.text);

		panel.btnProceed_OnClick();
		Engine.Step(0.02f);
		Assert.Equal("1.5~Ace~~", PhotonNetwork.room.Name);
		Assert.True(panel.uiLoadingPanel.activeSelf);
		Assert.Equal(2, PhotonNetwork.player.CustomProperties["mySide"]);
		Assert.Empty(Engine.Errors);
	}

	// J29: when the player's side is full everywhere, Proceed creates a passcode room of the chosen
	// size, whose master publishes the side counts for the list.
	[Fact]
	public void A_full_side_leaves_Proceed_to_create_a_passcode_room()
	{
		Global.playerSide = 1;
		ChatVik chat;
		var env = FlightEnvironment(out chat);
		env.AddComponent<RoomStats>();
		MessageBox(env);
		var panel = RoomSelectPanel(env);
		PhotonNetwork.AddLobbyRoom(Region, Version, "1.5~Ace~~", ListedRoom(4, 1), "Ace");
		Connect();
		Engine.Step(0.02f);
		Assert.Equal("Create New Room", panel.txtCreateRoomButtonText.text);

		panel.togglePrivateRoom.isOn = true;
		panel.OnPrivateToggleSelected();
		var box = env.GetComponent<MessageBoxCaller>();
		box.inputField.text = "4321";
		box.OKButtonClick();
		Assert.Equal("Passcode: 4321", panel.textPasscode.text);
		panel.btnProceed_OnClick();
		Engine.Step(0.02f);
		Engine.Step(0.02f);

		Assert.EndsWith("~(Private)~4321", PhotonNetwork.room.Name);
		Assert.Equal(8, PhotonNetwork.room.MaxPlayers);
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(1, PhotonNetwork.room.CustomProperties["1"]);
		Assert.Equal(0, PhotonNetwork.room.CustomProperties["2"]);
		Assert.Empty(Engine.Errors);
	}

	// J29: a tap on a private room's row asks for its passcode and joins only when it matches.
	[Fact]
	public void A_private_room_is_joined_from_the_list_only_with_its_passcode()
	{
		ChatVik chat;
		var env = FlightEnvironment(out chat);
		var box = MessageBox(env);
		var panel = RoomSelectPanel(env);
		PhotonNetwork.AddLobbyRoom(Region, Version, "2.5~Bob~(Private)~1234", ListedRoom(1, 0), "Bob");
		Connect();
		Engine.Step(0.02f);
		var row = panel.roomListPanel.GetComponentInChildren<RoomItemController>();

		row.RoomItem_Click();
		Assert.True(box.inputField.gameObject.activeSelf);
		box.inputField.text = "9999";
		box.OKButtonClick();
		Engine.Step(0.02f);
		Assert.Null(PhotonNetwork.room);
		Assert.Equal("Wrong passcode!", box.messageText.text);

		box.OKButtonClick();
		row.RoomItem_Click();
		box.inputField.text = "1234";
		box.OKButtonClick();
		Engine.Step(0.02f);
		Assert.Equal("2.5~Bob~(Private)~1234", PhotonNetwork.room.Name);
		Assert.Empty(Engine.Errors);
	}

	// J29: an invitation's room is joined as soon as the room list comes.
	[Fact]
	public void An_invited_player_joins_the_invited_room()
	{
		ChatVik chat;
		var panel = RoomSelectPanel(FlightEnvironment(out chat));
		PhotonNetwork.AddLobbyRoom(Region, Version, "1.5~Ace~~", ListedRoom(1, 1), "Ace");
		PhotonNetwork.AddLobbyRoom(Region, Version, "2.5~Bob~~", ListedRoom(1, 1), "Bob");
		RoomSelectPanelController.presetRoomName = "2.5~Bob~~";
		Connect();
		Engine.Step(0.02f);

		Assert.Equal("2.5~Bob~~", PhotonNetwork.room.Name);
		Assert.Equal(string.Empty, RoomSelectPanelController.presetRoomName);
	}

	// The MainGamePlay scene's flight environment (not yet active) with its spawn allocator, sea level,
	// a runway, the spawn spots and the touch controls; the player's "Spitfire_network", its local
	// aircraft and the observer copy shown for others in Resources; the cloud data table kept from the
	// start scene.
	static GameManager FlightSession()
	{
		Global.PlayerAircraftName = "Spitfire";
		Global.PlayerAircraftType = "land_fighter";
		GlobalGamePlayInterface.playerAircraftType = AircraftInfo.AircraftType.land_fighter;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
		Global.playerSide = 1;
		SpawnPanelController.spawnLocation_prefix = string.Empty;
		new GameObject("CloudData").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		Tagged("SeaLevel", "SeaLevel");
		var runway = new GameObject("Runway");
		runway.layer = 8;
		runway.AddComponent<BoxCollider>().size = new Vector3(20000, 1, 20000);
		Tagged("Dover_land_fighter_1", "spawnSpot", new Vector3(0, 1, 0));
		Tagged("Manston_land_fighter_1", "spawnSpot", new Vector3(5000, 1000, 0));

		var net = new GameObject("Spitfire_network");
		net.AddComponent<PhotonView>();
		var manager = net.AddComponent<PlayerManagerNET>();
		manager.playerPrefabPath = "Players/";
		manager.playerPrefabName = "Spitfire";
		manager.obsrvrPrefabPath = "Observers/";
		manager.obsrvrPrefabName = "Spitfire";
		manager.vehicleType = AircraftInfo.AircraftType.land_fighter;
		net.AddComponent<PlayerMessageManagerNET>().playerManager = manager;
		Resources.Add("Spitfire_network", Engine.Prefab(net));
		var observer = new GameObject("SpitfireObserver");
		observer.AddComponent<Rigidbody>();
		observer.AddComponent<StateSyncRemoteNET>();
		observer.AddComponent<OwnerInfo>();
		observer.AddComponent<SimDamagablePart>();
		var gear = observer.AddComponent<StateObserverController>();
		gear.wheelColliders = new WheelCollider[0];
		gear.goLandingGearUp = new GameObject("GearUp");
		gear.goLandingGearUp.transform.SetParent(observer.transform);
		gear.goLandingGearDown = new GameObject("GearDown");
		gear.goLandingGearDown.transform.SetParent(observer.transform);
		Child<PartialDamageController>(observer, "Wing_L").isRemote = true;
		Resources.Add("Observers/Spitfire", Engine.Prefab(observer));
		var plane = new GameObject("Spitfire");
		plane.tag = "Player";
		plane.AddComponent<Rigidbody>();
		plane.AddComponent<StateSyncNET>();
		plane.AddComponent<SimDamagablePart>();
		plane.AddComponent<SnapOnTerrain>();
		var head = Child<CameraMountZoomPan>(plane, "CockpitCamMount");
		head.SendHeadAngleDataUpward = true;
		head.ignoreZoomHeadTurnSense = true;
		Resources.Add("Players/Spitfire", Engine.Prefab(plane));

		var controls = new GameObject("TouchControls");
		controls.SetActive(false);
		var touch = controls.AddComponent<BasicTouchControlManager>();
		touch.advTouchControl = Child<AdvancedTouchControlController>(controls, "Advanced");
		touch.advTouchControl.sldThrottle = Child<Slider>(controls, "Throttle");
		touch.advTouchControl.sldThrottle.gameObject.AddComponent<UISliderLock>();
		touch.buttonChat = Child<Button>(controls, "Chat");
		touch.textSCORE = Child<Text>(controls, "Score");
		controls.SetActive(true);
		var pan = new GameObject("CameraZoomPanTouch");
		pan.SetActive(false);
		pan.AddComponent<CameraZoomPanTouchController>().pointOver = pan.AddComponent<UITestPointerOver>();
		pan.SetActive(true);

		var env = Tagged("FlightEnvironment", "FlightEnvironment");
		env.SetActive(false);
		env.AddComponent<PhotonView>();
		var game = env.AddComponent<GameManager>();
		game.cameraManager = Child<CameraManager>(env, "Cameras");
		game.cameraManager.cameraControllers = new CameraController[0];
		game.terrainGameObj = new GameObject("Terrain");
		env.AddComponent<GameManagerNET>();
		env.AddComponent<SpawnSpotManagerNET>();
		MessageBox(env);
		new GameObject("SpawnButton").AddComponent<MenuMapSpawnPanelController>();
		return game;
	}

	// The flight session started (online or not), and for inRoom, this client's own room made.
	static GameManager StartedSession(bool online, bool inRoom = false)
	{
		Global.playOnlineMode = online;
		var game = FlightSession();
		game.gameObject.SetActive(true);
		Engine.Step(0.02f);
		if (inRoom)
		{
			PhotonNetwork.CreateRoom("room", new RoomOptions { MaxPlayers = 8 }, null);
			Engine.Step(0.02f);
		}
		return game;
	}

	// The spawn panel under the flight environment (closed), with its map camera and location rows.
	static SpawnPanelController SpawnPanel(GameObject env)
	{
		var map = new GameObject("MapCamera");
		var mapCam = map.AddComponent<MapCameraController>();
		mapCam.myCamera = map.AddComponent<Camera>();
		mapCam.myLight = map.AddComponent<Light>();
		mapCam.pinchZoom = map.AddComponent<PinchZoom>();
		mapCam.translateCamera = Child<TranslateCamera>(map, "Pan");
		mapCam.sunLight = Child<Light>(map, "Sun");
		mapCam.moonLight = Child<Light>(map, "Moon");
		var mapUI = new GameObject("MapUI");
		mapUI.SetActive(false);
		mapCam.mapUIController = Child<MapUIController>(mapUI, "Icons");

		var go = new GameObject("SpawnPanel");
		go.SetActive(false);
		go.transform.SetParent(env.transform);
		var panel = go.AddComponent<SpawnPanelController>();
		panel.mapCamController = mapCam;
		panel.listItemPanel = new GameObject("List").transform;
		panel.listItemPanel.SetParent(go.transform);
		panel.txtDesc = Child<Text>(go, "Desc");
		panel.btnSpawn = Child<Button>(go, "Spawn");
		panel.btnSpawn.onClick.AddListener(() => Object.FindObjectOfType<MenuMapSpawnPanelController>().btnRespawn(0));
		var row = new GameObject("LocationRow");
		row.AddComponent<SpawnLocationItemController>().txtLocName = Child<Text>(row, "Name");
		panel.spawnLocationItem_prefab = Engine.Prefab(row);
		foreach (var name in new[] { "Dover", "Manston" })
		{
			var loc = new GameObject(name).AddComponent<SpawnLocation>();
			loc.spawnType = AircraftInfo.AircraftType.land_fighter;
			loc.locationName = name;
			loc.spawnSpotNamePrefix = name;
		}
		return panel;
	}

	// J30: offline, the session starts, spawns the player's aircraft at a spot the allocator clears,
	// and Stop returns to the main menu, where the battle summary opens.
	[Fact]
	public void An_offline_flight_session_spawns_the_aircraft_and_stops_back_to_the_menu()
	{
		GlobalGameSession.reset();
		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.save();
		var game = StartedSession(false);
		Assert.True(PhotonNetwork.offlineMode);

		Object.FindObjectOfType<MenuMapSpawnPanelController>().btnRespawn(0);
		Engine.Run(1.5f);
		var plane = GameObject.FindGameObjectWithTag("Player");
		Assert.NotNull(game.player);
		Assert.StartsWith("Spitfire(Clone)~", plane.name);
		Assert.Equal(0f, plane.transform.position.x);
		Assert.Equal(1, plane.GetComponent<SimDamagablePart>().mySide);

		game.gameObject.BroadcastMessage("GameStop");
		Engine.Run(1.5f);
		Assert.Equal("MainUI", Engine.SceneName);

		var menu = new GameObject("BattleSummary");
		menu.SetActive(false);
		var summary = menu.AddComponent<BattleSummaryManager>();
		summary.UnClickablePanel = new GameObject("UnClickable");
		summary.summaryPanel = Child<GlobalGameSession>(menu, "SummaryPanel");
		summary.summaryPanel.gameObject.SetActive(false);
		summary.summaryPanel.summaryText = Child<Text>(summary.summaryPanel.gameObject, "Text");
		menu.SetActive(true);
		Engine.Run(1.1f);
		Assert.True(summary.summaryPanel.gameObject.activeSelf);
		Assert.StartsWith("Air kills: 0", summary.summaryPanel.summaryText.text);
		Assert.Empty(Engine.Errors);
	}

	// J30: online, the session connects as the pilot with the unit tag; the app going to the
	// background drops it back to the menu.
	[Fact]
	public void An_online_flight_session_connects_with_the_unit_tag_and_ends_when_the_app_pauses()
	{
		MilitaryUnitManager.myUnitTag = "abc";
		var game = StartedSession(true);
		Engine.Step(0.02f);
		MilitaryUnitManager.myUnitTag = string.Empty;

		Assert.Equal("Guest << ABC >>", PhotonNetwork.playerName);
		Assert.True(PhotonNetwork.connected && !PhotonNetwork.offlineMode);

		game.SendMessage("OnApplicationPause", true);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.False(PhotonNetwork.connected);
		Assert.Equal("MainUI", Engine.SceneName);
		Assert.Empty(Engine.Errors);
	}

	// J30: once armed (10 s after load) the catcher below the map removes whatever falls into it.
	[Fact]
	public void The_catcher_removes_objects_leaving_the_map_once_armed()
	{
		var catcher = new GameObject("Catcher");
		catcher.transform.position = new Vector3(0, -1000, 0);
		var box = catcher.AddComponent<BoxCollider>();
		box.size = new Vector3(50000, 100, 50000);
		box.isTrigger = true;
		box.enabled = false;
		catcher.AddComponent<CatcherCollider>();
		var wreck = new GameObject("Wreck");
		wreck.AddComponent<Rigidbody>();
		wreck.AddComponent<SphereCollider>();
		Engine.Run(10.5f);
		Assert.True(box.enabled);
		Assert.True(wreck != null);

		wreck.transform.position = new Vector3(0, -1000, 0);
		Engine.Run(0.1f);
		Assert.True(wreck == null);
		Assert.Empty(Engine.Errors);
	}

	// J31: the spawn panel lists the locations for the aircraft and side; the chosen one's spot is
	// handed out, here an air start with speed and half throttle.
	[Fact]
	public void The_player_spawns_at_the_chosen_location()
	{
		Global.playOnlineMode = false;
		var game = FlightSession();
		var panel = SpawnPanel(game.gameObject);
		game.gameObject.SetActive(true);
		Engine.Step(0.02f);
		panel.gameObject.SetActive(true);
		Engine.Step(0.02f);

		var rows = panel.listItemPanel.GetComponentsInChildren<SpawnLocationItemController>();
		Assert.Equal(new[] { "Dover", "Manston" }, rows.Select(r => r.txtLocName.text).OrderBy(n => n));
		rows.First(r => r.txtLocName.text == "Manston").SelectButton_Click();
		Assert.Equal("Manston", panel.txtDesc.text);
		panel.btnSpawn.onClick.Invoke();
		Engine.Run(1.5f);

		var plane = GameObject.FindGameObjectWithTag("Player");
		Assert.InRange(Vector3.Distance(new Vector3(5000, 1000, 0), plane.transform.position), 0f, 100f);
		Assert.True(plane.GetComponent<Rigidbody>().velocity.magnitude > 100f);
		Assert.Equal(0.5f, Object.FindObjectOfType<BasicTouchControlManager>().advTouchControl.sldThrottle.value);
		Assert.Empty(Engine.Errors);
	}

	// J31: the master hands another player's request the first free spot at that location, though it
	// never asked for a spot itself.
	[Fact]
	public void The_master_clears_a_free_spot_at_the_requested_location()
	{
		Global.playOnlineMode = true;
		var game = FlightSession();
		Tagged("Dover_land_fighter_2", "spawnSpot", new Vector3(100, 1, 0));
		var parked = Tagged("ParkedSpitfire", "Aircraft", new Vector3(0, 1, 0));
		parked.AddComponent<BoxCollider>();
		game.gameObject.SetActive(true);
		Engine.Step(0.02f);
		PhotonNetwork.CreateRoom("room", new RoomOptions { MaxPlayers = 8 }, null);
		Engine.Step(0.02f);
		var ace = RemotePlayer("Ace", 1);

		PhotonNetwork.RemoteRPC(ace, game.GetComponent<PhotonView>(), "RPC_RequestSpawnSpot", ace, "Dover", "land_fighter");
		Engine.Run(1.1f);

		var cleared = PhotonNetwork.SentRPCs.Single(r => r.methodName == "RPC_ClearedToSpawn");
		Assert.Equal(ace, cleared.targetPlayer);
		Assert.Equal("Dover_land_fighter_2", cleared.parameters[0]);
		Assert.Empty(Engine.Errors);
	}

	// J29: an invitation whose room has gone is dropped on the back end; the player is told, or put in
	// another open room once there is one.
	[Fact]
	public void An_invitation_to_a_room_that_is_gone_tells_so_or_joins_an_open_room()
	{
		var server = GameServer.Server.Start(0);
		VelnodexCloudAPI.URL = server.Url;
		try
		{
			ChatVik chat;
			var env = FlightEnvironment(out chat);
			var box = MessageBox(env);
			RoomSelectPanel(env);
			RoomSelectPanelController.presetRoomName = "gone";
			Connect();
			Engine.Step(0.02f);
			Assert.Equal("The room that you were joining is no longer exist!", box.messageText.text);
			Assert.True(box.boxPanel.activeSelf);
			Assert.Null(PhotonNetwork.room);

			RoomSelectPanelController.presetRoomName = "gone";
			PhotonNetwork.AddLobbyRoom(Region, Version, "1.5~Ace~~", ListedRoom(1, 1), "Ace");
			Engine.Step(0.02f);
			Engine.Step(0.02f);
			Assert.Equal("1.5~Ace~~", PhotonNetwork.room.Name);
			Assert.Empty(Engine.Errors);
		}
		finally { server.Stop(); }
	}

	// J32: another player's aircraft appears with its owner and side, follows the streamed state,
	// mirrors the gear and part health, hits on it go to its owner, and it goes when the owner leaves.
	[Fact]
	public void Another_players_aircraft_appears_moves_and_mirrors_its_state()
	{
		var game = StartedSession(true, true);
		var ace = RemotePlayer("Ace", 2);
		var start = new Vector3(1000, 500, 0);
		var net = PhotonNetwork.RemoteInstantiate(ace, "Spitfire_network", start, Quaternion.identity, new object[] { start, 2 });
		var view = net.GetComponent<PhotonView>();
		Engine.Run(7f);

		var copy = net.GetComponent<PlayerManagerNET>().player;
		Assert.StartsWith("SpitfireObserver(Clone)~" + view.viewID, copy.name);
		Assert.Equal("Ace", copy.GetComponent<OwnerInfo>().ownerName);
		Assert.Equal(2, copy.GetComponent<SimDamagablePart>().mySide);
		PhotonNetwork.RemoteSerialize(ace, view, Vector3.zero, Quaternion.identity, new Vector3(0, 0, 100));
		Engine.Run(1f);
		Assert.InRange(copy.transform.position.z, 50f, 150f);
		Assert.InRange(Vector3.Distance(new Vector3(start.x, start.y, copy.transform.position.z), copy.transform.position), 0f, 5f);

		PhotonNetwork.RemoteRPC(ace, view, "RPC_LandingGearDown");
		PhotonNetwork.RemoteRPC(ace, view, "RPC_UpdatePartialHealthPercent", "Wing_L_collider", 40f);
		Assert.False(copy.GetComponent<StateObserverController>().gearUp);
		Assert.Equal(40f, copy.GetComponentInChildren<PartialDamageController>().myHealthPercentage);
		copy.SendMessage("Damage", new Vector2(30, 1));
		Assert.Contains(PhotonNetwork.SentRPCs, r => r.methodName == "RPC_Damage" && r.targetPlayer == ace);

		PhotonNetwork.RemoveRemotePlayer(ace);
		Engine.Step(0.02f);
		Assert.True(copy == null);
		Assert.Empty(Engine.Errors);
	}

	// J32: my own aircraft streams its state to the others and relays its systems, here the gear, the
	// cannon and the pilot's head turn.
	[Fact]
	public void My_aircraft_streams_its_state_and_relays_gear_cannon_and_head_turn_to_the_others()
	{
		var game = StartedSession(true, true);
		RemotePlayer("Ace", 2);
		Object.FindObjectOfType<MenuMapSpawnPanelController>().btnRespawn(0);
		Engine.Run(1.5f);
		var view = game.player.GetComponent<PhotonView>();
		var plane = GameObject.FindGameObjectWithTag("Player");

		var weapons = new GameObject("Weapons");
		weapons.SetActive(false);
		weapons.transform.SetParent(plane.transform);
		var cannon = Child<MultipleGunShootManager>(weapons, "Cannon");
		cannon.Weapons = new GameObject[0];
		var manager = weapons.AddComponent<WeaponsManager>();
		manager.Weapons = new[] { cannon.gameObject };
		manager.Gunsights = manager.tapFires = new GameObject[0];
		manager.AIGunnersToDisable = new AIGunner[0];
		weapons.SetActive(true);
		Engine.Step(0.02f);

		var state = PhotonNetwork.LastSerialized(view);
		Assert.Equal(3, state.Length);
		plane.SendMessage("LandingGearDown");
		weapons.BroadcastMessage("TouchHold", "tapFireCannon");
		Input.SetAxis("Look Yaw", 1f);
		Engine.Run(1f);

		var sent = PhotonNetwork.SentRPCs.Where(r => r.viewID == view.viewID).ToList();
		Assert.Contains(sent, r => r.methodName == "RPC_LandingGearDown" && r.target == PhotonTargets.Others);
		Assert.Contains(sent, r => r.methodName == "RPC_FireWeaponCannon");
		var turn = sent.Last(r => r.methodName == "RPC_UpdatePilotHeadRotation");
		Assert.True(((Vector2)turn.parameters[0]).y != 0f);
		Assert.Empty(Engine.Errors);
	}

	// J33: a remote player joins; my aircraft goes down after two enemies hit it: the last one gets the
	// air kill and the score, the other the assist, and the chat tells it.
	[Fact]
	public void Players_joining_and_kills_are_told_in_the_chat_and_credited()
	{
		Global.playerSide = 1;
		ChatVik chat;
		FlightEnvironment(out chat);
		CreateRoomAsMaster();
		PhotonNetwork.playerName = "Viper";
		var ace = RemotePlayer("Ace", 2);
		var bandit = RemotePlayer("Bandit", 2);
		Engine.Step(0.02f);
		Assert.Equal(1, PhotonNetwork.player.CustomProperties["mySide"]);
		Assert.Contains("Ace joined.", chat.textChat.text);

		var plane = Tagged("Spitfire", "Player");
		var damage = plane.AddComponent<SimDamagablePart>();
		damage.unitType = GlobalPilotProfile.UnitType.AIR;
		Engine.Step(0.02f);
		plane.SendMessage("SetLastDamageByPlayer", ace);
		plane.SendMessage("SetLastDamageByPlayer", bandit);
		plane.SendMessage("CrashReport");

		Assert.Contains("Viper fragged by Bandit", chat.textChat.text);
		var sent = PhotonNetwork.SentRPCs;
		Assert.Contains(sent, r => r.methodName == "RPC_ReportKillAssistTo" && r.parameters[1] == ace);
		Assert.Contains(sent, r => r.methodName == "RPC_ReportKillCreditTo" && r.parameters[1] == bandit && (int)r.parameters[2] == 1);
		Assert.Contains(sent, r => r.methodName == "RPC_Score_Report" && r.targetPlayer == bandit && (int)r.parameters[0] == 4);
		Assert.Equal(4, PhotonNetwork.room.CustomProperties["side_2_victory_point"]);
		Assert.Empty(Engine.Errors);
	}

	// J33: credit that reaches this player: an air kill, an assist, and offline an assist stays an assist.
	[Fact]
	public void Kill_and_assist_credit_count_apart_online_and_offline()
	{
		ChatVik chat;
		var env = FlightEnvironment(out chat);
		CreateRoomAsMaster();
		var ace = RemotePlayer("Ace", 2);
		var view = env.GetComponent<PhotonView>();
		int air = GlobalGameSession.my_Air_kills, assists = GlobalGameSession.my_Assist_kills;

		PhotonNetwork.RemoteRPC(ace, view, "RPC_ReportKillCreditTo", ace, PhotonNetwork.player, 1);
		PhotonNetwork.RemoteRPC(ace, view, "RPC_ReportKillAssistTo", ace, PhotonNetwork.player, 1);
		Assert.Equal(air + 1, GlobalGameSession.my_Air_kills);
		Assert.Equal(assists + 1, GlobalGameSession.my_Assist_kills);

		PhotonNetwork.Disconnect();
		Engine.Step(0.02f);
		PhotonNetwork.offlineMode = true;
		env.SendMessage("ASSIST_kill_report", PhotonNetwork.player);
		Assert.Equal(air + 1, GlobalGameSession.my_Air_kills);
		Assert.Equal(assists + 2, GlobalGameSession.my_Assist_kills);
	}

	// J34: joining a room asks the master for its rules and time; the replies set them here.
	[Fact]
	public void A_joining_client_takes_the_masters_room_rules_and_time_of_day()
	{
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		GlobalNetwork.isNoDamage = false;
		GlobalNetwork.isUnlimitedAmmo = false;
		ChatVik chat;
		var env = FlightEnvironment(out chat);
		var sync = env.AddComponent<GameNetworkSettingSync>();
		var sky = new GameObject("Sky");
		sky.transform.SetParent(env.transform);
		var sun = sky.AddComponent<SunMoonController>();
		var master = JoinRoomOfRemoteMaster();

		var asked = PhotonNetwork.SentRPCs.Where(r => r.targetPlayer == master).Select(r => r.methodName).ToList();
		Assert.Equal(new[] { "RequestNetSettings", "RequestTimeSync" }, asked);
		var view = env.GetComponent<PhotonView>();
		PhotonNetwork.RemoteRPC(master, view, "ReplyNetSettings", false, true, true, true, false, false);
		PhotonNetwork.RemoteRPC(master, view, "ReplyTimeSync", 18f, 45f);
		Engine.Run(0.5f);

		Assert.True(GlobalNetwork.isNoDamage && GlobalNetwork.isUnlimitedAmmo && !GlobalNetwork.isAllowCollisions);
		Assert.True(sync.isNoDamage);
		Assert.Equal(18f, sun.hour);
		Assert.InRange(sun.minute, 45f, 46f);
		Assert.Empty(Engine.Errors);
	}

	// The sea level, the networked "Tank" in Resources (with its damage when withDamage) and its spawn
	// point (not yet active) under "World".
	static SpawnOnStart TankSpawnPoint(bool withDamage)
	{
		Tagged("SeaLevel", "SeaLevel", new Vector3(0, -5, 0));
		var tank = new GameObject("Tank");
		tank.AddComponent<PhotonView>();
		var sync = tank.AddComponent<AIGroundSyncDamage>();
		sync.simDamageChildren = new SimDamagablePart[0];
		if (withDamage) sync.simDamage = tank.AddComponent<SimDamagablePart>();
		Resources.Add("Tank", Engine.Prefab(tank));
		var world = new GameObject("World");
		var point = new GameObject("TankSpawn");
		point.transform.SetParent(world.transform);
		point.transform.position = new Vector3(100, 0, 50);
		point.SetActive(false);
		var spawn = point.AddComponent<SpawnOnStart>();
		spawn.resourcesName = "Tank";
		return spawn;
	}

	// J35: the master spawns one networked copy per spawn point and keeps it under the point.
	[Fact]
	public void Master_spawns_each_shared_scene_object_once()
	{
		var spawn = TankSpawnPoint(false);
		var point = spawn.gameObject;
		spawn.prefab = null;
		CreateRoomAsMaster();
		point.SetActive(true);
		Engine.Run(40f);

		var copies = Object.FindObjectsOfType<AIGroundSyncDamage>();
		Assert.Single(copies);
		Assert.Same(point.transform, copies[0].transform.parent);
		Assert.Equal(spawn.id, copies[0].id);
		Assert.Equal(new Vector3(100, 0, 50), copies[0].transform.position);
		Assert.Empty(Engine.Errors);
	}

	// J35: a guest adopts the master's copy by its id under its own spawn point and takes the
	// master's health for it.
	[Fact]
	public void A_guest_adopts_the_masters_scene_object_and_its_health()
	{
		var point = TankSpawnPoint(true).gameObject;
		var master = JoinRoomOfRemoteMaster();
		point.SetActive(true);
		Engine.Run(21f);
		Assert.Empty(Object.FindObjectsOfType<AIGroundSyncDamage>());

		var id = GlobalSecurity.Md5Sum("TankSpawn/World");
		var copy = PhotonNetwork.RemoteInstantiate(master, "Tank", new Vector3(100, 0, 50), Quaternion.identity,
			new object[] { id, new Vector3(0, -5, 0) - new Vector3(100, 0, 50) }, true);
		Engine.Step(0.02f);
		Assert.Same(point.transform, copy.transform.parent);
		Assert.Contains(PhotonNetwork.SentRPCs, r => r.methodName == "RPC_Request_health" && r.target == PhotonTargets.MasterClient);
		PhotonNetwork.RemoteRPC(master, copy.GetComponent<PhotonView>(), "RPC_Update_health", 40f);
		Assert.Equal(40f, copy.GetComponent<SimDamagablePart>().health);
		Assert.Empty(Engine.Errors);
	}

	// J35: a downed pilot landing asks the master (here this client) to spawn the scene object.
	[Fact]
	public void A_downed_pilot_is_spawned_by_the_master_through_its_RPC()
	{
		var sea = Tagged("SeaLevel", "SeaLevel", new Vector3(0, -5, 0));
		var pilot = new GameObject("DownedPilot");
		pilot.AddComponent<PhotonView>();
		Resources.Add("DownedPilot", Engine.Prefab(pilot));
		var env = Tagged("FlightEnvironment", "FlightEnvironment");
		env.AddComponent<PhotonView>();
		env.AddComponent<MasterGeneralServerNET>();
		CreateRoomAsMaster();

		env.BroadcastMessage("RequestSpawnSceneObject", new object[] { Quaternion.identity, new Vector3(10, 5, 20), "DownedPilot", 1 });

		var copy = GameObject.Find("DownedPilot(Clone)");
		Assert.NotNull(copy);
		Assert.Equal(new Vector3(10, 0, 20), copy.transform.position);
		Assert.Empty(Engine.Errors);
	}
}
