/*
 * Takes mission flows from the menus into MainGamePlay: training, instant dogfight, theatre
 * missions, co-op rooms, staged co-op missions, rotating missions, base capture and rescue. The
 * menu tests build panels with the Canvas, Hangar, Obj and UI helpers imported from ShopTests,
 * click through them, and check the Global statics and the loaded level. The flight tests build a
 * tagged FlightEnvironment with a NaviText, place kinematic bodies and trigger zones, run frames
 * and read the private subtitle by reflection. Photon rooms are created, joined or listed through
 * PhotonNetwork before the mission code runs.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ShopTests;

// J47–J54: training and tutorials, instant dogfight, co-op missions, rotating missions, base capture, rescue.
public class MissionTests : GameTest
{
	public MissionTests()
	{
		// This runs after GameTest's constructor has reset the engine, so every test gets exactly
		// one of these.
		new GameObject("CloudSave").AddComponent<VelnodexCloudDataSaveRestoreManager>();   // kept from the first scene
	}

	// The MainGamePlay FlightEnvironment with its subtitle line.
	static NaviText FlightEnvironment(out GameObject env)
	{
		// Returns the NaviText whose subtitle Subtitle reads; env is passed out so mission objects
		// can be parented under it.
		env = new GameObject("FlightEnvironment");
		env.tag = "FlightEnvironment";
		var navi = env.AddComponent<NaviText>();
		navi.guiStyle = new GUIStyle();
		return navi;
	}

	static string Subtitle(NaviText navi)
	{
		// If the private field is renamed, GetField returns null and GetValue throws
		// NullReferenceException.
		return (string)typeof(NaviText).GetField("textToDisplay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navi);
	}

	static string[] Keys(ExitGames.Client.Photon.Hashtable h)
	{
		// The keys are cast to string; the array is used as CustomRoomPropertiesForLobby so every
		// property shows in the lobby listing.
		var keys = new System.Collections.Generic.List<string>();
		foreach (var k in h.Keys) keys.Add((string)k);
		return keys.ToArray();
	}

	static GameObject Body(string name, string tag, Vector3 pos, float radius)
	{
		// The kinematic rigidbody lets the body take part in trigger contacts without being moved
		// by physics.
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = pos;
		go.AddComponent<SphereCollider>().radius = radius;
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}

	static GameObject Zone(string name, string tag, Vector3 pos, float size)
	{
		// A trigger cube of the given edge length centred on pos; it has no rigidbody and relies
		// on the other body's.
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = pos;
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(size, size, size);
		box.isTrigger = true;
		return go;
	}

	[Fact]
	public void J47_a_training_button_sets_the_take_off_mission_in_easy_mode_and_loads_MainGamePlay()
	{
		Canvas(out var root);
		var shop = Hangar(root, out var flags);
		var p35 = new GameObject("P35_display");
		p35.AddComponent<AircraftInfo>().playerPrefabName = "prop_P-35_player";
		// The training button looks up the P-35 display prefab at this store path to find the
		// player prefab name.
		Resources.Add("Aircrafts/Displays/US/fighter1_1_P35_display_prefab", Engine.Prefab(p35));
		var training = Obj("Training", root).AddComponent<TrainingManager>();
		training.shopManager = shop;
		training.flagManager = flags;
		training.loadingPanel = Obj("Loading", root);
		training.loadingPanelText = Obj("LoadingText", root);
		root.SetActive(true);
		flags.gameObject.SetActive(true);
		training.gameObject.SetActive(true);
		Engine.Step(0.02f);

		// The button sets easy mode, the aircraft, the terrain and the mission; the loaded level
		// is checked after one more frame.
		training.Start_Training_TakeOff_Landing();
		Engine.Step(0.02f);

		Assert.Equal(GlobalGamePlayInterface.GameDiffMode.Easy, GlobalGamePlayInterface.gameDiffMode);
		Assert.Equal("Easy", Global.gameDifficultySelector);
		Assert.Equal("prop_P-35_player", Global.PlayerAircraftName);
		Assert.Equal("Terrain_Oahu2", Global.TerrainPrefabName);
		Assert.Equal("Training/Training_BattlePearlHarbor_Takeoff_Landing", Global.SelectedMissionPrefabName);
		Assert.False(Global.playOnlineMode);
		Assert.Equal("MainGamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void J47_flying_through_a_waypoint_shows_the_next_one_and_its_text()
	{
		var navi = FlightEnvironment(out var env);
		var route = Obj("Route");
		var wps = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			// Each waypoint is a 200-unit trigger cube at altitude 500, spaced 5000 apart on z:
			// WP0 at z 5000 and WP1 at z 10000. The player starts at z -3000, outside both.
			var wp = Zone("WP" + i, "Untagged", new Vector3(0, 500, 5000 * (i + 1)), 200);
			wp.AddComponent<WayPoint>();
			wp.transform.parent = route.transform;
			wps[i] = wp.transform;
		}
		var text = new GameObject("Text");
		text.transform.parent = wps[1];
		text.AddComponent<TextOnEnable>().texts = new[] { "Now land on the runway." };
		route.AddComponent<PlayerWaypointController>().waypoints = wps;
		route.SetActive(true);
		var player = Body("Player", "Player", new Vector3(0, 500, -3000), 5);
		// After 10.1 s with the player outside, only WP0 is active, so the controller shows one
		// waypoint at a time.
		Engine.Run(10.1f);
		Assert.True(wps[0].gameObject.activeSelf);
		Assert.False(wps[1].gameObject.activeSelf);

		player.transform.position = wps[0].position;   // flies through the first waypoint
		Engine.Run(0.1f);

		Assert.False(wps[0].gameObject.activeSelf);
		Assert.True(wps[1].gameObject.activeSelf);
		Assert.Equal(1, route.GetComponent<PlayerWaypointController>().iWP);
		Assert.DoesNotContain(Engine.Errors, e => e.Contains("OnWaypointCompleted"));
		// The TextOnEnable under WP1 fires when WP1 activates, and the subtitle is read 0.3 s
		// later.
		Engine.Run(0.3f);
		Assert.Equal("Now land on the runway.", Subtitle(navi));
	}

	[Fact]
	public void J48_instant_dogfight_saves_the_line_up_and_MainGamePlay_spawns_it()
	{
		var box = Canvas(out var root);
		IAP_Subs_Manager.currentSubLevel = IAP_Subs_Manager.SubLevel.Bronze;
		Global.playerSide = 1;
		// These line-up lists are static and outlive each test, so they are emptied first.
		InstantDogfightPanelController.alliesList.Clear();
		InstantDogfightPanelController.axisList.Clear();
		var row = Obj("Row");
		row.AddComponent<AIUnitItemController>().unitItemName = UI<Text>("Name", row);
		// The one prefab serves as the row for both line-up panels and for the AI picker list.
		Engine.Prefab(row);

		var setup = Obj("InstantDogfight", root);
		var dog = setup.AddComponent<InstantDogfightPanelController>();
		dog.available_terrains = new[] { TerrainLib.TerrainID.Terrain_Midway, TerrainLib.TerrainID.Terrain_BOB };
		dog.item_panel_prefab_friendly = dog.item_panel_prefab_enemy = row;
		dog.tAlliesContent = UI<RectTransform>("Allies", setup).transform;
		dog.tAxisContent = UI<RectTransform>("Axis", setup).transform;
		dog.dropdownTerrain = UI<Dropdown>("Terrain", setup);
		dog.dropdownAI_skill_level = UI<Dropdown>("Skill", setup);
		dog.dropdownGameMode = UI<Dropdown>("Mode", setup);
		dog.dropdownAltitude = UI<Dropdown>("Altitude", setup);
		dog.dropdownAltitude.captionText = UI<Text>("Caption", setup);
		// The caption '4000 m' is what the assert expects to become gameAltitude 4000, and the
		// battle centre's height.
		dog.dropdownAltitude.captionText.text = "4000 m";
		dog.loadingPanel = Obj("Loading", setup);
		dog.loadoutPanelManager = Obj("Loadout", root).AddComponent<LoadoutPanelManager>();
		dog.loadoutPanelManager.sldFuelLoad = UI<Slider>("Fuel", dog.loadoutPanelManager.gameObject);
		var picker = Obj("AddAI", setup).AddComponent<Add_AI_PanelController>();
		picker.instantDogfightController = dog;
		picker.side2_Units = new[] { AIUnitLib.AIUnit.BF109G6, AIUnitLib.AIUnit.ME262A1 };
		picker.item_prefab = row;
		picker.tContent = UI<RectTransform>("List", picker.gameObject).transform;
		picker.btnUSA = Obj("USA"); picker.btnUK = Obj("UK"); picker.btnSOVIET = Obj("SOV"); picker.btnNAZI = Obj("NAZI");
		picker.btnJAP = Obj("JAP"); picker.btnFighter = Obj("F"); picker.btnBomber = Obj("B");
		root.SetActive(true);
		setup.SetActive(true);
		picker.gameObject.SetActive(true);
		dog.dropdownAI_skill_level.AddOptions(new System.Collections.Generic.List<string> { "Rookie", "Novice", "Pilot", "Veteran", "Ace" });
		// Skill option 2, 'Pilot', is expected to give ai_skill_level 0.7.
		dog.dropdownAI_skill_level.value = 2;

		picker.load_Axis_Unit();                  // the Axis "+" button
		picker.btnFilter_Country_Click("NAZI");
		Assert.Equal(2, picker.tContent.childCount);
		// Filtering the picker to NAZI leaves the two side-2 units; the first row's add button
		// puts two of its unit on the Axis list.
		picker.tContent.GetChild(0).GetComponent<AIUnitItemController>().btnAdd_Click(2);   // 2 x BF-109-G6
		dog.Button_Play_click();
		Engine.Step(0.02f);

		Assert.Equal("MainGamePlay", Application.loadedLevelName);
		// The line-up is saved as JSON in PlayerPrefs under InstantDogfightData, and the Axis
		// entry carries count 2.
		Assert.Contains("\"axisList\":[{\"aiUnit\":5,\"count\":2}]", PlayerPrefs.GetString("InstantDogfightData"));
		Assert.Equal(4000f, InstantDogfightPanelController.gameAltitude);
		Assert.Equal(0.7f, InstantDogfightPanelController.ai_skill_level);
		Assert.Equal("Instant_Dogfight", Global.SelectedMissionPrefabName);

		// MainGamePlay: the battle spawns the Axis pair on its own waypoint loop.
		new GameObject("Sea").tag = "SeaLevel";
		var ai = Obj("BF109G6_AI");
		ai.AddComponent<PhotonView>();
		ai.AddComponent<AIManagerNET>();
		// The AI prefab sits at the path AIUnitLib gives for BF109G6, which the battle
		// instantiates for each saved Axis unit.
		Resources.Add(AIUnitLib.GetPrefabPath("BF109G6"), Engine.Prefab(ai));
		var battle = Obj("InstantDogfight");
		var play = battle.AddComponent<InstantDogfightMainGamePlay>();
		play.tBattleCenter = new GameObject("Center").transform;
		play.tSide1_Spawnspots = new[] { new GameObject("S1").transform };
		play.tSide2_Spawnspots = new[] { new GameObject("S2").transform };
		play.waypoints_side1 = new WayPoint_AI[0];
		// Side 2 gets two waypoints and side 1 none; the spawned AIs share them, and WP_B's NextWP
		// points back to WP_A, closing a loop.
		play.waypoints_side2 = new[] { Obj("WP_A").AddComponent<WayPoint_AI>(), Obj("WP_B").AddComponent<WayPoint_AI>() };
		battle.SetActive(true);
		Engine.Run(6.5f);

		var spawned = battle.GetComponentsInChildren<AIManagerNET>();
		Assert.Equal(2, spawned.Length);
		Assert.Equal(4000f, play.tBattleCenter.position.y);
		Assert.StartsWith("Axis_", spawned[0].teamID);
		Assert.Equal(spawned[0].teamID, spawned[1].teamID);
		Assert.Equal(0.7f, spawned[0].skillLevel);
		Assert.Equal(2, spawned[0].waypoints.Length);
		Assert.Same(spawned[0].waypoints[0], spawned[0].waypoints[1].NextWP);
		IAP_Subs_Manager.currentSubLevel = IAP_Subs_Manager.SubLevel.None;   // the static's default, for later tests
	}

	[Fact]
	public void J49_choosing_a_theatre_and_mission_sets_the_mission_and_loads_MainGamePlay()
	{
		Canvas(out var root);
		var theatre = Obj("Pacific", root);
		// Missions are found as MC_MissionInfo children of each entry in theaters. The listed text
		// is the object name 'Midway Strike', while mission_name becomes the mission prefab name.
		var info = Obj("Mission", theatre).AddComponent<MC_MissionInfo>();
		info.name = "Midway Strike";
		info.mission_name = "Midway_Strike";
		info.map = TerrainLib.TerrainID.Terrain_Midway;
		info.main_player_equipment = AircraftLockUnlock.StoreAircraft.US_P35;   // free
		info.player_loadout_id = 2;
		info.start_hour = 6;
		var theatreRow = Obj("TheatreRow");
		theatreRow.AddComponent<roomItemTheaterPanelController>().txtText = UI<Text>("T", theatreRow);
		var missionRow = Obj("MissionRow");
		missionRow.AddComponent<roomItemMissionPanelController>().txtText = UI<Text>("T", missionRow);
		var create = Obj("CreateMission", root).AddComponent<CreateMissionPanelController>();
		create.dropGameMode = UI<Dropdown>("Mode", create.gameObject);
		create.missionName = UI<Text>("Name", create.gameObject);
		create.missionDesc = UI<Text>("Desc", create.gameObject);
		create.missionImage = UI<Image>("Image", create.gameObject);
		var select = Obj("SelectMission", root).AddComponent<SelectMissionPanelController>();
		select.theaters = new[] { theatre };
		select.theaterItemPanelPrefab = Engine.Prefab(theatreRow);
		select.missionItemPanelPrefab = Engine.Prefab(missionRow);
		select.tViewTheaterContent = UI<RectTransform>("Theatres", select.gameObject).transform;
		select.tViewMissionContent = UI<RectTransform>("Missions", select.gameObject).transform;
		root.SetActive(true);
		theatre.SetActive(true);
		info.gameObject.SetActive(true);
		create.gameObject.SetActive(true);        // hides itself in Awake
		create.gameObject.SetActive(true);        // the player opens "Create mission"
		select.gameObject.SetActive(true);
		Engine.Step(0.02f);

		// Selecting the theatre fills the mission list, and clicking the mission hands it to the
		// create panel. Option 1 of that panel, 'Realistic', then sets the difficulty.
		select.tViewTheaterContent.GetChild(0).GetComponent<roomItemTheaterPanelController>().ItemSelect();
		Assert.Equal("Midway Strike", select.tViewMissionContent.GetChild(0).GetComponent<roomItemMissionPanelController>().txtText.text);
		select.tViewMissionContent.GetChild(0).GetComponent<roomItemMissionPanelController>().ItemClick();
		create.dropGameMode.AddOptions(new System.Collections.Generic.List<string> { "Hard", "Realistic" });
		create.dropGameMode.value = 1;
		create.StartMission();
		Engine.Step(0.02f);

		Assert.False(select.gameObject.activeSelf);
		Assert.Equal("Midway_Strike", Global.SelectedMissionPrefabName);
		Assert.Equal("Terrain_Midway", Global.TerrainPrefabName);
		Assert.Equal("prop_P-35_player", Global.PlayerAircraftName);
		// The loadout id 2 and the P-35 prefab name come from player_loadout_id and
		// main_player_equipment on the mission info.
		Assert.Equal(2, Global.loadoutConfigID);
		Assert.Equal(GlobalGamePlayInterface.GameDiffMode.Realistic, GlobalGamePlayInterface.gameDiffMode);
		Assert.Equal(Global.OnlineMode.Campaign, Global.onlineMode);
		Assert.Equal("MainGamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void J50_open_co_op_rooms_are_listed_and_join_sets_the_joiner_and_loads_MainGamePlay()
	{
		Canvas(out var root);
		var row = Obj("RoomRow");
		var item = row.AddComponent<MC_RoomItemPanelController>();
		item.txtMapName = UI<Text>("Map", row); item.txtDesc = UI<Text>("Desc", row); item.txtAuth = UI<Text>("Auth", row);
		var list = Obj("CoopRooms", root);
		var panel = list.AddComponent<MissionPanelController>();
		panel.roomItemPrefab = Engine.Prefab(row);
		panel.roomListPanel = UI<RectTransform>("Content", list).gameObject;
		Global.onlineMode = Global.OnlineMode.Campaign;
		var props = new ExitGames.Client.Photon.Hashtable {
			{ "map_desc", "Midway" }, { "room_desc", "Escort the bombers" }, { "joiner_type", "carrier_fighter" },
			{ "joiner_equipment", "US_P35" }, { "joiner_team_id", 1 }, { "joiner_loadout_id", 3 },
			{ "joiner_misc_upgrade", 0 }, { "joiner_engine_upgrade", 1 } };
		// Both rooms share the same properties, but Full~1 has MaxPlayers 1 with Solo already
		// inside, so only Ace~2 is expected in the list.
		PhotonNetwork.AddLobbyRoom(GlobalGamePlayRegionController.selected_region_code, Global.composeGameVersion(), "Ace~2",
			new RoomOptions { MaxPlayers = 4, CustomRoomProperties = props, CustomRoomPropertiesForLobby = Keys(props) }, "Ace");
		PhotonNetwork.AddLobbyRoom(GlobalGamePlayRegionController.selected_region_code, Global.composeGameVersion(), "Full~1",
			new RoomOptions { MaxPlayers = 1, CustomRoomProperties = props, CustomRoomPropertiesForLobby = Keys(props) }, "Solo");
		root.SetActive(true);
		list.SetActive(true);
		Engine.Run(0.2f);

		Assert.Equal(1, panel.roomListPanel.transform.childCount);
		var entry = panel.roomListPanel.transform.GetChild(0).GetComponent<MC_RoomItemPanelController>();
		Assert.Equal("Escort the bombers", entry.txtDesc.text);
		Assert.Equal("Ace", entry.txtAuth.text);
		// Joining copies the room's joiner properties into the globals: US_P35 becomes the P-35
		// prefab name, and joiner_loadout_id 3 becomes the loadout id. The room name is kept for
		// GameManagerNETSurvival.
		entry.btnJoin();
		Engine.Step(0.02f);

		Assert.Equal("Ace~2", GameManagerNETSurvival.join_room_name);
		Assert.Equal("prop_P-35_player", Global.PlayerAircraftName);
		Assert.Equal(3, Global.loadoutConfigID);
		Assert.Equal(GlobalGamePlayInterface.GameDiffMode.Realistic, GlobalGamePlayInterface.gameDiffMode);
		Assert.Equal("MainGamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void J51_stage_0_waits_for_a_joiner_then_stages_advance_on_score()
	{
		var navi = FlightEnvironment(out var env);
		new GameObject("Referee").AddComponent<RefereeManager>();
		var wait = new GameObject("WaitPanel").AddComponent<PanelWaitForPlayerController>();
		wait.panelWaitForPlayer = Obj("Waiting");
		PhotonNetwork.ConnectToRegion(CloudRegionCode.us, "test");
		Engine.Run(0.1f);
		// The host creates a one-player room, and the asserts below expect stage 0 to keep it open
		// for a joiner.
		PhotonNetwork.CreateRoom("Ace~1", new RoomOptions { MaxPlayers = 1 }, null);
		Engine.Run(0.1f);
		GlobalGameSession.my_score = 0;
		Global.playerSide = 1;

		var mission = Obj("MasterMission", env);
		var mc = mission.AddComponent<MC_MissionController>();
		var open = Obj("Stage0", mission);
		open.AddComponent<MC_MissionStageController>().stage_desc = new[] { "Wait for your wingman." };
		open.AddComponent<MC_MissionStageOpenRoomToJoin>();
		var score = Obj("Stage1", mission);
		score.AddComponent<MC_MissionStageController>().stage_desc = new[] { "Score a kill." };
		score.AddComponent<MC_MissionStageScoreAchieve>();
		var end = Obj("Stage2", mission);
		end.AddComponent<MC_MissionStageController>().stage_desc = new[] { "Return to base." };
		mc.Stages = new[] { open, score, end };
		mission.SetActive(true);
		// After 25 s with no joiner, the time scale is 0 and the wait panel shows.
		Engine.Run(25f);

		Assert.Equal(0f, Time.timeScale);         // the host waits for joiners
		Assert.True(wait.panelWaitForPlayer.activeSelf);
		Assert.True(PhotonNetwork.room.open);
		// A joining player resumes time, hides the panel and moves to stage 1, which is published
		// as the MC_Stage room property.
		PhotonNetwork.AddRemotePlayer("Wingman");
		Engine.Step(0.02f);

		Assert.Equal(1f, Time.timeScale);
		Assert.False(wait.panelWaitForPlayer.activeSelf);
		Assert.Equal(1, mc.currentStageIndex);
		Assert.Equal(1, (int)PhotonNetwork.room.CustomProperties["MC_Stage"]);
		// Raising my_score to 1 completes the score stage within 10 s and activates stage 2.
		GlobalGameSession.my_score = 1;
		Engine.Run(10f);
		Assert.Equal(2, mc.currentStageIndex);
		Assert.True(end.activeSelf);
	}

	[Fact]
	public void J51_a_client_that_starts_before_the_master_has_published_the_stage_starts_it_once_published()
	{
		FlightEnvironment(out var env);
		new GameObject("Referee").AddComponent<RefereeManager>();
		PhotonNetwork.ConnectToRegion(CloudRegionCode.us, "test");
		Engine.Run(0.1f);
		// The room is created under another player's name, so MC_Stage stays unset until it is set
		// by hand below.
		PhotonNetwork.AddLobbyRoom(CloudRegionCode.us, "test", "Ace~1", new RoomOptions { MaxPlayers = 2 }, "Master");
		PhotonNetwork.JoinRoom("Ace~1");
		Engine.Run(0.1f);
		var mission = Obj("ClientMission", env);
		var mc = mission.AddComponent<MC_MissionController>();
		var score = Obj("Stage1", mission);
		score.AddComponent<MC_MissionStageController>().stage_desc = new[] { "Score a kill." };
		mc.Stages = new[] { Obj("Stage0", mission), score };
		mission.SetActive(true);
		// 16 s pass with no MC_Stage property, and stage 1 must still start once the property
		// appears.
		Engine.Run(16f);

		PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "MC_Stage", 1 } });   // as the master does
		Engine.Run(0.1f);
		Assert.True(score.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void J51_a_stage_left_before_its_worker_starts_never_starts_it()
	{
		FlightEnvironment(out var env);
		Global.playerSide = 1;
		// A score of 5 would let the score stage complete, so an index still at 0 shows that its
		// worker never ran.
		GlobalGameSession.my_score = 5;
		var stage = Obj("Stage", env);
		stage.AddComponent<MC_MissionStageController>().stage_desc = new[] { "Go." };
		var worker = stage.AddComponent<MC_MissionStageScoreAchieve>();
		var mc = env.AddComponent<MC_MissionController>();
		mc.Stages = new[] { stage, Obj("Next", env) };
		stage.SetActive(true);
		// StartStage is broadcast by hand instead of through the controller, and the stage is left
		// 2 s later.
		stage.BroadcastMessage("StartStage");
		Engine.Run(2f);

		stage.SetActive(false);                   // the stage is left within its 5 s buffer
		// Reactivating the stage does not start the cancelled worker again; 10 s later the index
		// is still 0.
		stage.SetActive(true);
		Engine.Run(10f);

		Assert.Equal(0, mc.currentStageIndex);
	}

	[Fact]
	public void J52_a_rotating_mission_counts_down_loads_and_shows_success_when_the_enemy_targets_are_gone()
	{
		var navi = FlightEnvironment(out var env);
		env.AddComponent<PhotonView>();
		env.AddComponent<Dyn_MissionPhotonView>();
		env.AddComponent<GameManagerNET>();
		new GameObject("UICamera").AddComponent<CameraMover>().gameObject.tag = "UICamera";
		var prefab = Obj("Mission_Airfield");
		// EnemyHangar is a PrimarySide2 objective and OurHQ a PrimarySide1 one, so destroying the
		// hangar removes only the enemy side's target.
		prefab.tag = "LoadedMission";
		var control = prefab.AddComponent<Dyn_MissionController>();
		control.gameDist = GlobalDist.gameDist;
		control.missionObjective = new[] { "Destroy the airfield." };
		var hangar = Obj("EnemyHangar", prefab);
		hangar.SetActive(true);
		hangar.AddComponent<ObjectInfo>().myObjectiveType = ObjectInfo.ObjectiveType.PrimarySide2;
		var ours = Obj("OurHQ", prefab);
		ours.SetActive(true);
		ours.AddComponent<ObjectInfo>().myObjectiveType = ObjectInfo.ObjectiveType.PrimarySide1;
		var managerGo = Obj("Missions", env);
		var manager = managerGo.AddComponent<Dyn_MissionManagerNetwork>();
		manager.MissionPrefabs = new[] { Engine.Prefab(prefab) };
		prefab.SetActive(true);
		managerGo.SetActive(true);
		PhotonNetwork.offlineMode = true;
		GlobalGameSession.my_victories = 0;
		Engine.Step(0.02f);

		env.BroadcastMessage("OnJoinedRoom");     // GameManager offline, or Photon online
		// After 16 s the manager has instantiated a mission from MissionPrefabs, and the hangar is
		// looked up in that instance.
		Engine.Run(16f);
		Assert.NotNull(manager.currentMission);
		var target = manager.currentMission.transform.Find("EnemyHangar").gameObject;
		Object.Destroy(target);                   // shot down
		// Within 69 s the mission notices the missing target, awards one victory and shows the
		// success subtitle.
		Engine.Run(69f);

		Assert.Equal(1, GlobalGameSession.my_victories);
		Assert.Equal("Mission accomplished!", Subtitle(navi));
	}

	[Fact]
	public void J52_the_terrain_builds_its_colliders_and_then_the_chosen_mission_is_loaded()
	{
		Global.TerrainPrefabName = "Terrain_Midway";
		Global.SelectedMissionPrefabName = "Dyn_Missions_Midway";
		var terrain = new GameObject("Terrain_Midway");
		var builder = terrain.AddComponent<AutoAddMeshCollider>();
		builder.parentTransform = terrain.transform;
		for (int i = 0; i < 3; i++) new GameObject("Tile" + i).transform.parent = terrain.transform;
		Resources.Add("Terrains/Terrain_Midway", Engine.Prefab(terrain));
		Resources.Add("Missions/Dyn_Missions_Midway", Engine.Prefab(new GameObject("Dyn_Missions_Midway")));
		// The loader takes both names from Global and loads the prefabs from Terrains/ and
		// Missions/. After 0.5 s the tiles have mesh colliders and the mission clone exists.
		var loader = new GameObject("TerrainMissionLoader").AddComponent<MissionLoader>();
		Engine.Run(0.5f);

		// The terrain instance is the loader's first child, and GetChild(2) is its third tile.
		var tiles = loader.transform.GetChild(0);
		Assert.Equal("Terrain_Midway", loader.terrainName);
		Assert.NotNull(tiles.GetChild(2).GetComponent<MeshCollider>());
		Assert.NotNull(GameObject.Find("Dyn_Missions_Midway(Clone)"));
	}

	[Fact]
	public void J53_a_player_holding_a_base_captures_it()
	{
		var navi = FlightEnvironment(out var env);
		Global.playerSide = 1;
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("bases", null, null);
		BaseManagement.captureSpeed = 25;        // as BaseCaptureReferee.Awake sets it from its inspector
		// The base is a 400-unit trigger cube centred at the origin. Team2 starts active, so the
		// capture has to switch it over to Team1.
		var baseGo = Zone("Base_1", "Untagged", new Vector3(0, 0, 0), 400);
		baseGo.SetActive(false);
		baseGo.AddComponent<PhotonView>();
		var bm = baseGo.AddComponent<BaseManagement>();
		bm.go_Team_1 = Obj("Team1", baseGo);
		bm.go_Team_2 = Obj("Team2", baseGo);
		bm.go_Team_2.SetActive(true);
		bm.tFlag = new GameObject("Flag").transform;
		bm.renFlag = bm.tFlag.gameObject.AddComponent<MeshRenderer>();
		bm.renFlag.material = new Material(Shader.Find("Standard"));
		bm.team_1_flag = new Texture2D(2, 2);
		baseGo.SetActive(true);
		Engine.Step(0.02f);

		// At height 50 the player is inside the cube, whose half size is 200. After 4.5 s at
		// capture speed 25, ownerHealth reads 100 and team 1 owns the base.
		Body("Player", "Player", new Vector3(0, 50, 0), 5);
		Engine.Run(4.5f);

		Assert.Equal(100f, bm.ownerHealth);
		Assert.Equal(1, bm.ownerTeamID);
		Assert.True(bm.go_Team_1.activeSelf);
		Assert.False(bm.go_Team_2.activeSelf);
		Assert.Same(bm.team_1_flag, bm.renFlag.material.GetTexture("_MainTex"));
	}

	[Fact]
	public void J54_a_downed_pilot_is_picked_up_released_in_the_zone_and_rescued()
	{
		var navi = FlightEnvironment(out var env);
		env.AddComponent<PhotonView>();
		env.AddComponent<RoomManagerNET>();
		PhotonNetwork.offlineMode = true;
		Global.playerSide = 1;
		var heli = Body("Heli", "Untagged", new Vector3(0, 2, 0), 10);
		heli.SetActive(false);
		heli.GetComponent<SphereCollider>().isTrigger = true;   // the pick-up volume
		var rig = heli.GetComponent<Rigidbody>();
		// The empty helicopter weighs 3000; a seated pilot is expected to add 100, giving 3100,
		// and releasing the pilot brings it back to 3000.
		rig.mass = 3000;
		var transport = heli.AddComponent<SimTransportable>();
		transport.aircraft_rig = rig;
		transport.seats = new[] { new GameObject("Seat1").transform, new GameObject("Seat2").transform };
		transport.seats[0].parent = transport.seats[1].parent = heli.transform;
		transport.deploySpots = new[] { new GameObject("Deploy").transform };
		transport.deploySpots[0].position = new Vector3(0, 0, 300);
		var pilot = Obj("DownedPilot");
		pilot.tag = "DownedPilot";
		pilot.layer = 21;
		// The pilot at (5,0,0) is about 5.4 from the helicopter centre at (0,2,0), since
		// sqrt(25+4) ≈ 5.39. That puts it inside the pick-up sphere of radius 10.
		pilot.transform.position = new Vector3(5, 0, 0);
		pilot.AddComponent<SphereCollider>();
		var soldier = pilot.AddComponent<AI_Soldier>();
		soldier.controller = pilot.AddComponent<SimpleCharacterMotor>();
		heli.SetActive(true);
		pilot.SetActive(true);
		Engine.Run(0.5f);

		Assert.Same(transport.seats[1], pilot.transform.parent);
		Assert.False(soldier.isEnable);           // sits in the seat
		Assert.Equal(3100f, rig.mass, 1);

		// The ReLoad-tagged zone around the helicopter counts as the base. Within 9 s the pilot is
		// unparented and moved to the deploy spot at (0,0,300).
		Zone("Base", "ReLoad", new Vector3(0, 2, 0), 100);   // lands in the base
		Engine.Run(9f);
		Assert.Null(pilot.transform.parent);
		Assert.Equal(new Vector3(0, 0, 300), pilot.transform.position);
		Assert.Equal(3000f, rig.mass, 1);

		var center = Zone("Hospital", "Untagged", new Vector3(0, 0, 300), 20);
		// The kinematic rigidbody lets this trigger register the pilot's collider.
		center.AddComponent<Rigidbody>().isKinematic = true;
		center.AddComponent<ReceiveCenter>();
		Engine.Run(5.5f);
		// Unity's overloaded == makes a destroyed object compare equal to null, which is how the
		// removed pilot shows here.
		Assert.True(pilot == null);
		Assert.Equal("Pilot is rescued!", Subtitle(navi));
	}
}
