using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerTests : GameTest
{
	const CloudRegionCode Region = CloudRegionCode.eu;
	const string Version = "WW2_1.0_test";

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

	// J35: the master spawns one networked copy per spawn point and keeps it under the point.
	[Fact]
	public void Master_spawns_each_shared_scene_object_once()
	{
		Tagged("SeaLevel", "SeaLevel", new Vector3(0, -5, 0));
		var tank = new GameObject("Tank");
		tank.AddComponent<PhotonView>();
		tank.AddComponent<AIGroundSyncDamage>().simDamageChildren = new SimDamagablePart[0];
		Resources.Add("Tank", Engine.Prefab(tank));
		var world = new GameObject("World");
		var point = new GameObject("TankSpawn");
		point.transform.SetParent(world.transform);
		point.transform.position = new Vector3(100, 0, 50);
		point.SetActive(false);
		var spawn = point.AddComponent<SpawnOnStart>();
		spawn.resourcesName = "Tank";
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
