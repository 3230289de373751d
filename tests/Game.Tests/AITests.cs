/*
 * Drives the game's AI in the test engine: each test builds a scene wired as the game's prefabs
 * are, runs simulated seconds with Engine.Run and asserts on the AI's mode, target, autopilot
 * settings, aim and spent rounds. The static helpers build the shared pieces (world, airframe,
 * full AI plane, waypoints, bandits, radars, turrets, networked prefabs), and Spawned sends the
 * messages a spawner would. Roots are mostly built inactive and activated last, so their
 * components start with every reference already set. Tests that end in Assert.Empty(Engine.Errors)
 * also fail if the engine recorded any error during the run.
 */
using UnityEngine;
using Xunit;

public class AITests : GameTest
{

	/// <summary>
	/// Returns a new object under parent at local position zero, so every part built with it starts
	/// at its parent's position.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// The sea level at y = 0 and the ground under it on layer 8, which SimAircraft measures its AGL to.
	static void World()
	{
		new GameObject("SeaLevel").tag = "SeaLevel";
		var ground = new GameObject("Ground");
		ground.layer = 8;
		// The box is 10 m tall and centred at y = -5, so it spans y from -10 to 0 and its top face
		// sits level with the sea at y = 0.
		ground.transform.position = new Vector3(0f, -5f, 0f);
		ground.AddComponent<BoxCollider>().size = new Vector3(100000f, 10f, 100000f);
	}

	// The airframe AI planes share, as their prefabs lay it out: the body (damage, AI flag, radar),
	// FlightSimulation (model, controls, autopilot) and Guns (weapons manager, one gun).
	static SimPlaneAutoPilot Airframe(GameObject root)
	{
		root.tag = "Aircraft";
		// Layer 9 matches the 1 << 9 radar masks set here, in Bandit and in AllRoundRadar, so each
		// aircraft in these tests lies on a radar's layer.
		root.layer = 9;
		var rig = root.AddComponent<Rigidbody>();
		rig.mass = 3000f;
		// With gravity off, a velocity a test sets is not bent downward by the engine's gravity.
		rig.useGravity = false;
		root.AddComponent<BoxCollider>().size = new Vector3(10f, 3f, 10f);
		root.AddComponent<SimDamagablePart>();
		root.AddComponent<AircraftMasterSetting>().isAI_Aircraft = true;
		root.AddComponent<SimRadar>().targetLayer = 1 << 9;

		var fs = Child(root, "FlightSimulation");
		var aircraft = fs.AddComponent<SimAircraft>();
		// The flight model, atmosphere, controls and autopilot share one child and are linked
		// through fields. The autopilot returned is the handle tests read setBankAngle, setASL and
		// setAirSpeed from.
		aircraft.myRigid = rig;
		aircraft.bodyDragCo = 0f;
		aircraft.topSpeed_kmh = 600f;
		fs.AddComponent<SimAtmosphere>().aircraft = aircraft;
		var control = fs.AddComponent<SimAircraftControl>();
		var autopilot = fs.AddComponent<SimPlaneAutoPilot>();
		autopilot.simAircraft = aircraft;
		autopilot.simAircraftControl = control;

		var guns = Child(root, "Guns");
		var gun = Child(guns, "Gun").AddComponent<MultipleGunShootManager>();
		// The gun fires through its Barrel child. The WeaponsManager lists that gun as its only
		// weapon, and its gunsight and AI-gunner arrays are given empty rather than left null.
		gun.Weapons = new[] { Child(gun.gameObject, "Barrel") };
		var weapons = guns.AddComponent<WeaponsManager>();
		weapons.Weapons = new[] { gun.gameObject };
		weapons.Gunsights = new GameObject[0];
		weapons.AIGunnersToDisable = new AIGunner[0];
		return autopilot;
	}

	// An AI plane laid out as its prefab: the airframe, the guns' convergence and AI (the action manager
	// and its behaviours: formation, formation flying, route flying, and the target search holding the dogfight AI).
	static ActionManager_AI Plane(Vector3 position, Vector3 velocity, bool asPrefab = false)
	{
		var root = new GameObject("AIPlane");
		// Kept inactive while parts and references are added; SetActive(true) at the end starts
		// all the components with the hierarchy complete.
		root.SetActive(false);
		root.transform.position = position;
		Airframe(root);
		// Set after Airframe has added the Rigidbody. Tests pass 100 m/s along +z for a plane
		// already flying, or zero.
		root.GetComponent<Rigidbody>().velocity = velocity;
		var guns = root.transform.Find("Guns").gameObject;
		// The convergence gets an aim child and an empty machine-gun list.
		var convergence = guns.AddComponent<SimGunConvergence>();
		convergence.tGunAim = Child(guns, "GunAim").transform;
		convergence.simGuns = new SimMachineGun[0];

		// The AI child carries a 5 m sphere collider and the action manager, which is linked to
		// one child per behaviour: formation, formation flight, waypoint flight and target search.
		var ai = Child(root, "AI");
		ai.AddComponent<SphereCollider>().radius = 5f;
		var am = ai.AddComponent<ActionManager_AI>();
		am.myFormation = Child(ai, "Formation").AddComponent<FormationManager>();
		am.followFlightAI = Child(ai, "FollowFlight").AddComponent<FollowFlight2_AI>();
		am.followWPAI = Child(ai, "FollowWaypoint").AddComponent<FollowWaypoint_AI>();
		var search = Child(ai, "TargetSearch");
		// The target search starts inactive, with the dogfight AI as its child using the
		// airframe's radar. Tests read whether these objects are active to tell which behaviour
		// runs.
		search.SetActive(false);
		am.targetSearchAI = search.AddComponent<TargetSearch_AI>();
		am.targetSearchAI.dogfightAI = Child(search, "DogFight").AddComponent<DogFight_AI>();
		am.targetSearchAI.dogfightAI.simRadar = root.GetComponent<SimRadar>();
		// Only the group-spawn test asks for this: the still-inactive root goes through
		// Engine.Prefab before it is activated.
		if (asPrefab)
		{
			Engine.Prefab(root);
		}
		root.SetActive(true);
		return am;
	}

	static WayPoint_AI Waypoint(int index, Vector3 position, WayPoint_AI.WP_ACTION action = WayPoint_AI.WP_ACTION.NONE)
	{
		var go = new GameObject("WP" + index);
		go.transform.position = position;
		// A 300 m trigger cube around the point, reaching 150 m each side. index is the place in a
		// route, and action is the WP_ACTION a test picks (NONE, PATROL or BOMB).
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(300f, 300f, 300f);
		var wp = go.AddComponent<WayPoint_AI>();
		wp.index = index;
		wp.waypointAction = action;
		return wp;
	}

	// What a spawner (InstantDogfightMainGamePlay, AIManagerNET) tells a new AI plane.
	static void Spawned(ActionManager_AI am, string teamID, float skill, params WayPoint_AI[] route)
	{
		// Waypoints get the team first; then the plane root gets route, team and skill.
		// BroadcastMessage reaches every component on the object and its children that has a
		// method of that name.
		foreach (var wp in route)
		{
			wp.gameObject.BroadcastMessage("SetTeamID", teamID);
		}
		// am sits on the plane's AI child, so its parent is the plane root that Plane built.
		GameObject plane = am.transform.parent.gameObject;
		plane.BroadcastMessage("SetWaypoints", route);
		plane.BroadcastMessage("SetTeamID", teamID);
		plane.BroadcastMessage("SetSkillLevel", skill);
	}

	/// <summary>
	/// A target with no AI: tagged and layered as an aircraft, with a collider, a velocity the stub
	/// Rigidbody carries it along at, and a damagable part with mySide 2.
	/// </summary>
	static GameObject Bandit(Vector3 position, Vector3 velocity)
	{
		var go = new GameObject("Bandit");
		go.tag = "Aircraft";
		go.layer = 9;
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = new Vector3(10f, 3f, 10f);
		var rig = go.AddComponent<Rigidbody>();
		rig.useGravity = false;
		rig.velocity = velocity;
		go.AddComponent<SimDamagablePart>().mySide = 2;
		return go;
	}

	static void MasterInRoom()
	{
		// One 0.02 s step follows each network call before the next is made. Afterwards the client
		// must be master of the room and not in offline mode.
		PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, "test");
		Engine.Step(0.02f);
		PhotonNetwork.CreateRoom("Room", null, null);
		Engine.Step(0.02f);
		Assert.True(PhotonNetwork.isMasterClient && !PhotonNetwork.offlineMode);
	}

	// A scene AI plane (AutoSceneSpawn's network prefab): body with radar and team work, FlightSimulation
	// with the waypoint flyer, the target tracker with its friendly radar, and a gun; registered in Resources.
	static void ScenePlanePrefab(string name)
	{
		var root = new GameObject(name);
		root.SetActive(false);
		// The PhotonView makes the prefab a network object. The waypoint flyer on the autopilot's
		// object and the target tracker share the flight model, controls and autopilot.
		root.AddComponent<PhotonView>();
		var autopilot = Airframe(root);
		var team = root.AddComponent<AITeamWork>();
		var route = autopilot.gameObject.AddComponent<ActionWayPoint>();
		route.aircraft = autopilot.simAircraft;
		route.control = autopilot.simAircraftControl;
		route.autopilot = autopilot;

		var track = Child(root, "Track").AddComponent<ActionTrackTarget>();
		track.aircraft = autopilot.simAircraft;
		track.control = autopilot.simAircraftControl;
		track.auto = autopilot;
		track.simRadar = root.GetComponent<SimRadar>();
		// The friendly radar's mask is layer 11, apart from the root radar's layer 9 that the
		// tracker uses for targets.
		track.friendlyRadar = Child(root, "FriendlyRadar").AddComponent<SimRadar>();
		track.friendlyRadar.targetLayer = 1 << 11;
		track.aiTeamWork = team;
		track.weaponGroup = root.transform.Find("Guns").gameObject;
		// Registered in Resources under name while still inactive, so SceneSpawn can load it with
		// Resources.Load.
		Resources.Add(name, Engine.Prefab(root));
		root.SetActive(true);
	}

	static AutoSceneSpawn SceneSpawn(string prefab, Vector3 position, float skill, params Transform[] route)
	{
		// Activated only after the prefab, route and skill are set. The spawned plane is read
		// later from sceneObj.
		var go = new GameObject("AutoSceneSpawn");
		go.SetActive(false);
		go.transform.position = position;
		var spawn = go.AddComponent<AutoSceneSpawn>();
		spawn.objectNetworkPrefab = Resources.Load(prefab) as GameObject;
		spawn.wayPoints = route;
		spawn.skillIndex = skill;
		go.SetActive(true);
		return spawn;
	}

	[Fact]
	public void AI_plane_passing_its_first_waypoint_turns_toward_the_second()
	{
		World();
		// The plane flies at 2000 m and 100 m/s along +z. wp0 lies 1500 m straight ahead at the
		// same height; wp1 lies 3000 m to +x and 500 m higher; the two link in a loop.
		var am = Plane(new Vector3(0f, 2000f, 0f), new Vector3(0f, 0f, 100f));
		var wp0 = Waypoint(0, new Vector3(0f, 2000f, 1500f));
		var wp1 = Waypoint(1, new Vector3(3000f, 2500f, 1500f));
		wp0.NextWP = wp1;
		wp1.NextWP = wp0;
		Spawned(am, "Allies", 1f, wp0, wp1);
		var autopilot = am.aircraft.GetComponent<SimPlaneAutoPilot>();

		// After 6 s (about 600 m at 100 m/s) the plane is still short of wp0's trigger, which
		// starts at z = 1350. With wp0 dead ahead, the commanded bank must be level.
		Engine.Run(6f);
		Assert.Equal(ActionManager_AI.AIMODE.WAYPOINT, am.currentMode);
		Assert.Same(wp0, am.followWPAI.wayPoint);
		Assert.Equal(0f, autopilot.setBankAngle, 1);

		// By 16 s in all, the route must have moved to wp1: a bank past -60 degrees, positive
		// aileron, and setASL taken from wp1's height of 2500 m.
		Engine.Run(10f);
		Assert.Equal(1, am.wayPointIndex);
		Assert.Same(wp1, am.followWPAI.wayPoint);
		Assert.True(autopilot.setBankAngle < -60f, "bank " + autopilot.setBankAngle);
		Assert.Equal(2500f, autopilot.setASL);
		Assert.True(am.aircraft.GetComponent<SimAircraftControl>().inputAil > 0f);
	}

	[Fact]
	public void AI_plane_on_patrol_attacks_a_radar_target_and_fires()
	{
		World();
		var am = Plane(new Vector3(0f, 2000f, 0f), new Vector3(0f, 0f, 100f));
		// A single PATROL waypoint 50 km ahead that links to itself keeps the plane on patrol for
		// the whole test.
		var patrol = Waypoint(0, new Vector3(0f, 2000f, 50000f), WayPoint_AI.WP_ACTION.PATROL);
		patrol.NextWP = patrol;
		Spawned(am, "Allies", 1f, patrol);
		// The bandit starts 100 m to +x and 600 m ahead, flying parallel at the same 100 m/s.
		var bandit = Bandit(new Vector3(100f, 2000f, 600f), new Vector3(0f, 0f, 100f));
		var gun = am.transform.parent.GetComponentInChildren<MultipleGunShootManager>();
		Transform plane = am.transform.parent;
		// At the start the bandit is about 9.5 degrees off the nose (atan 100/600). After 5 more
		// seconds the plane must have cut that angle by over 5 degrees.
		float offBefore = Vector3.Angle(plane.forward, bandit.transform.position - plane.position);

		Engine.Run(16.5f);
		Assert.Equal(ActionManager_AI.AIMODE.ATTACK, am.currentMode);
		Assert.Same(bandit.transform, am.targetSearchAI.dogfightAI.myTarget);
		Assert.True(am.aircraft.GetComponent<SimAircraftControl>().inputAil > 0f);

		Engine.Run(5f);
		Assert.True(Vector3.Angle(plane.forward, bandit.transform.position - plane.position) < offBefore - 5f);
		// A count below fullLoad means the gun has spent rounds.
		Assert.True(gun.count < gun.fullLoad);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Attack_on_a_target_without_velocity_runs_at_top_speed_in_m_s_and_ends_when_the_target_is_downed()
	{
		World();
		var am = Plane(new Vector3(0f, 2000f, 0f), new Vector3(0f, 0f, 100f));
		var patrol = Waypoint(0, new Vector3(0f, 2000f, 50000f), WayPoint_AI.WP_ACTION.PATROL);
		patrol.NextWP = patrol;
		Spawned(am, "Allies", 1f, patrol);
		// The bandit is 2200 m ahead and loses its Rigidbody, giving the target-without-velocity
		// case the test's name refers to.
		var bandit = Bandit(new Vector3(100f, 2000f, 2200f), Vector3.zero);
		Object.Destroy(bandit.GetComponent<Rigidbody>());
		var autopilot = am.aircraft.GetComponent<SimPlaneAutoPilot>();

		Engine.Run(16.5f);
		Assert.Equal(ActionManager_AI.AIMODE.ATTACK, am.currentMode);
		// 600 km/h is 600 / 3.6 = 166.67 m/s. Matching topSpeed_ms to two decimals tells a speed
		// set in m/s from one left in km/h.
		Assert.Equal(am.aircraft.topSpeed_ms, autopilot.setAirSpeed, 2);

		// The rename is the only change to the bandit. Within 2.5 s the dogfight AI must drop it,
		// switch itself off and return the plane to its route.
		bandit.name = "Bandit_downed";
		Engine.Run(2.5f);
		Assert.Null(am.targetSearchAI.dogfightAI.myTarget);
		Assert.False(am.targetSearchAI.dogfightAI.gameObject.activeSelf);
		Assert.Equal(ActionManager_AI.AIMODE.WAYPOINT, am.currentMode);
		Assert.True(am.followWPAI.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Attack_diving_too_low_breaks_off_to_the_route_and_re_engages_later()
	{
		World();
		var am = Plane(new Vector3(0f, 400f, 0f), Vector3.zero);
		Transform plane = am.transform.parent;
		// Pitched 45 degrees nose down (positive x in Unity), so forward is (0, -0.707, 0.707).
		// The bandit 500 m along it sits near (0, 46, 354), only 46 m above the sea.
		plane.eulerAngles = new Vector3(45f, 0f, 0f);
		var patrol = Waypoint(0, new Vector3(0f, 400f, 50000f), WayPoint_AI.WP_ACTION.PATROL);
		patrol.NextWP = patrol;
		Spawned(am, "Allies", 1f, patrol);
		Bandit(plane.position + plane.forward * 500f, Vector3.zero);

		Engine.Run(15.9f);
		// After 15.9 s the plane is thrown into a 100 m/s dive along its nose. 0.3 s later the
		// attack must be broken off, with the target search still on.
		plane.GetComponent<Rigidbody>().velocity = plane.forward * 100f;
		Engine.Run(0.3f);
		Assert.Equal(ActionManager_AI.AIMODE.WAYPOINT, am.currentMode);
		Assert.False(am.targetSearchAI.dogfightAI.gameObject.activeSelf);
		Assert.True(am.targetSearchAI.gameObject.activeSelf);

		// Stopped again, the plane must keep to its route for 4 s and be back in ATTACK within 2 s
		// more.
		plane.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Engine.Run(4f);
		Assert.Equal(ActionManager_AI.AIMODE.WAYPOINT, am.currentMode);
		Engine.Run(2f);
		Assert.Equal(ActionManager_AI.AIMODE.ATTACK, am.currentMode);
		Assert.True(am.targetSearchAI.dogfightAI.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void When_the_formation_leader_goes_down_the_first_wingman_leads_and_the_other_reforms_on_it()
	{
		World();
		// A route at 50 m height. The three planes start 60 m apart along a diagonal (x + 60 and z
		// - 60 per plane), all flying +z on the Allies team.
		var route = new[] { Waypoint(0, new Vector3(0f, 50f, 20000f)), Waypoint(1, new Vector3(20000f, 50f, 20000f)) };
		route[0].NextWP = route[1];
		route[1].NextWP = route[0];
		var planes = new ActionManager_AI[3];
		for (int i = 0; i < 3; i++)
		{
			planes[i] = Plane(new Vector3(i * 60f, 50f, -i * 60f), new Vector3(0f, 0f, 100f));
			Spawned(planes[i], "Allies", 1f, route);
		}

		// After 6 s plane 0 must lead on the route and the other two fly in formation.
		Engine.Run(6f);
		Assert.Equal(ActionManager_AI.AIMODE.WAYPOINT, planes[0].currentMode);
		Assert.Equal(ActionManager_AI.AIMODE.FORMATION, planes[1].currentMode);
		Assert.Equal(ActionManager_AI.AIMODE.FORMATION, planes[2].currentMode);

		// The Damage message goes to plane 0's damage part. 2 s later its formation object must be
		// off, plane 1 must lead with its own formation on, and plane 2's follow target must hang
		// under plane 1's formation.
		planes[0].simDamage.SendMessage("Damage", new Vector2(200f, 2f));
		Engine.Run(2f);
		Assert.False(planes[0].myFormation.gameObject.activeSelf);
		Assert.Equal(ActionManager_AI.AIMODE.WAYPOINT, planes[1].currentMode);
		Assert.True(planes[1].myFormation.gameObject.activeSelf);
		Assert.Equal(ActionManager_AI.AIMODE.FORMATION, planes[2].currentMode);
		Assert.Same(planes[1].myFormation.transform, planes[2].followFlightAI.tTarget.parent);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AI_bomber_drops_its_salvo_on_a_BOMB_waypoint_and_flies_on_to_the_next()
	{
		World();
		var am = Plane(new Vector3(0f, 1000f, 0f), new Vector3(0f, 0f, 100f));
		// The bombs hang under Guns: two kinematic loads, each with a collider and SimBomb, at
		// dropRate 2.
		var drop = Child(am.transform.parent.Find("Guns").gameObject, "Bombs").AddComponent<WeaponDrop>();
		drop.dropRate = 2f;
		drop.fullLoad = 2;
		drop.loads = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			drop.loads[i] = Child(drop.gameObject, "Bomb" + i);
			drop.loads[i].AddComponent<Rigidbody>().isKinematic = true;
			drop.loads[i].AddComponent<BoxCollider>();
			drop.loads[i].AddComponent<SimBomb>();
		}
		// The carpet-bombing behaviour starts inactive under the AI child. It is handed to the
		// action manager with the plane's flight model and this drop.
		var bombing = Child(am.gameObject, "CarpetBombing");
		bombing.SetActive(false);
		am.carpetBombingAI = bombing.AddComponent<CarpetBombing_AI>();
		am.carpetBombingAI.aircraft = am.aircraft;
		am.carpetBombingAI.weaponDrops = new[] { drop };
		// A BOMB waypoint 5 km ahead and a home waypoint 20 km ahead, linked both ways.
		var target = Waypoint(0, new Vector3(0f, 1000f, 5000f), WayPoint_AI.WP_ACTION.BOMB);
		var home = Waypoint(1, new Vector3(0f, 1000f, 20000f));
		target.NextWP = home;
		home.NextWP = target;
		Spawned(am, "Allies", 1f, target, home);

		// After 20 s bombing must be on with both loads still held. By 47 s both must be dropped
		// and armed, the route on index 1, and bombing off again.
		Engine.Run(20f);
		Assert.True(bombing.activeSelf);
		Assert.Equal(2, drop.count);

		Engine.Run(27f);
		Assert.Equal(0, drop.count);
		Assert.True(drop.loads[0].GetComponent<SimBomb>().isArmed && drop.loads[1].GetComponent<SimBomb>().isArmed);
		Assert.Equal(1, am.wayPointIndex);
		Assert.False(bombing.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Scene_AI_plane_gets_its_skill_and_flies_its_action_waypoints_in_turn()
	{
		World();
		// The scene spawner is run as an online master, so the test joins a room and builds the
		// network prefab first.
		MasterInRoom();
		ScenePlanePrefab("AI_Zero");
		// The route is two plain Transforms, given to the spawner with skill 0.7.
		var wp0 = new GameObject("WP0").transform;
		wp0.position = new Vector3(0f, 1000f, 3000f);
		var wp1 = new GameObject("WP1").transform;
		wp1.position = new Vector3(3000f, 1500f, 3000f);
		var spawn = SceneSpawn("AI_Zero", new Vector3(0f, 1000f, 0f), 0.7f, wp0, wp1);

		// By 8.1 s the spawner must have made the plane at its own position, with the skill passed
		// to the tracker. The plane starts still, so the test gives it 100 m/s along +z.
		Engine.Run(8.1f);
		GameObject plane = spawn.sceneObj;
		Assert.Equal(new Vector3(0f, 1000f, 0f), plane.transform.position);
		Assert.Equal(0.7f, plane.GetComponentInChildren<ActionTrackTarget>().skillFactor);
		plane.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 100f);
		var route = plane.GetComponentInChildren<ActionWayPoint>();
		var autopilot = plane.GetComponentInChildren<SimPlaneAutoPilot>();

		// wp0 lies 3 km ahead at 1000 m. After 12 s it must still be the current waypoint, with
		// its height as setASL.
		Engine.Run(12f);
		Assert.Same(wp0, route.currentWP);
		Assert.Equal(1000f, autopilot.setASL);

		// By 26 s the route must be on wp1, 3 km to +x and 500 m higher: banked past -20 degrees
		// with setASL 1500.
		Engine.Run(14f);
		Assert.Equal(1, route.wpIndex);
		Assert.True(autopilot.setBankAngle < -20f, "bank " + autopilot.setBankAngle);
		Assert.Equal(1500f, autopilot.setASL);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Scene_AI_plane_tracks_a_radar_target_tells_its_team_and_fires()
	{
		World();
		MasterInRoom();
		ScenePlanePrefab("AI_Zero");
		var wp0 = new GameObject("WP0").transform;
		wp0.position = new Vector3(0f, 1000f, 30000f);
		var spawn = SceneSpawn("AI_Zero", new Vector3(0f, 1000f, 0f), 1f, wp0);

		Engine.Run(8.1f);
		GameObject plane = spawn.sceneObj;
		plane.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 100f);
		// The bandit is 40 m to +x and 700 m ahead, flying parallel at the same 100 m/s.
		var bandit = Bandit(new Vector3(40f, 1000f, 700f), new Vector3(0f, 0f, 100f));
		var track = plane.GetComponentInChildren<ActionTrackTarget>();
		var gun = plane.GetComponentInChildren<MultipleGunShootManager>();

		// Within 3 s the tracker must lock the bandit, the team-work component must record it as
		// engaged, the aileron must be positive and the gun must have fired.
		Engine.Run(3f);
		Assert.Same(bandit.transform, track.myTarget);
		Assert.Same(bandit, plane.GetComponent<AITeamWork>().targetEngaging);
		Assert.True(track.inAileron > 0f);
		Assert.True(gun.count < gun.fullLoad);
		Assert.Empty(Engine.Errors);
	}

	// An object at position with a radar that sees aircraft all round.
	static SimRadar AllRoundRadar(string name, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		var radar = go.AddComponent<SimRadar>();
		radar.targetLayer = 1 << 9;
		// Fields of 360 degrees in yaw and in pitch leave no direction outside them. The mask
		// picks layer 9, the aircraft layer.
		radar.maxYawFOV = 360f;
		radar.maxPitchFOV = 360f;
		return radar;
	}

	// A turret as a bomber carries it: the AI controller on the mount, yaw and pitch platforms, and the gun
	// it fires (a gun group of one barrel).
	static GunTurretAIController Turret(GameObject group, float minYaw, float maxYaw)
	{
		var turret = group.AddComponent<GunTurretAIController>();
		turret.platformYaw = Child(group, "Yaw").transform;
		turret.platformPitch = Child(turret.platformYaw.gameObject, "Pitch").transform;
		// A single gun with one barrel under the pitch platform, which hangs under the yaw
		// platform, so both platforms turn it.
		var gun = Child(turret.platformPitch.gameObject, "Gun").AddComponent<MultipleGunShootManager>();
		gun.Weapons = new[] { Child(gun.gameObject, "Barrel") };
		turret.targetGunGroup = gun.gameObject;
		turret.targetGunGroups = new GameObject[0];
		// The caller gives the yaw range: 0 to 180 for the right turret, -180 to 0 for the left.
		// Pitch is limited to -80 to 10 for both.
		turret.minYawAngle = minYaw;
		turret.maxYawAngle = maxYaw;
		turret.minPitchAngle = -80f;
		turret.maxPitchAngle = 10f;
		turret.fireDelayRate = 0.1f;
		return turret;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]   // the right sector's guns are listed in its array of groups
	public void Bomber_turret_slews_to_and_fires_at_a_fighter_in_its_sector_and_not_at_one_outside_it(bool rightInArray)
	{
		World();
		var radar = AllRoundRadar("Bomber", new Vector3(0f, 2000f, 0f));
		var bomber = radar.gameObject;
		var sectors = bomber.AddComponent<GunGroupManager>();
		sectors.simRadar = radar;
		var rightGuns = Child(bomber, "RightGuns");
		sectors.gunGroup_Left = Child(bomber, "LeftGuns");
		// All arrays start empty. The right sector's guns go either in the single gunGroup_Right
		// field or as the only entry of gunGroups_Right; the theory runs both ways.
		sectors.gunGroups360 = sectors.gunGroups_Front = sectors.gunGroups_Right = sectors.gunGroups_Left = sectors.gunGroups_Rear = new GameObject[0];
		if (rightInArray) sectors.gunGroups_Right = new[] { rightGuns };
		else sectors.gunGroup_Right = rightGuns;
		var right = Turret(rightGuns, 0f, 180f);
		var left = Turret(sectors.gunGroup_Left, -180f, 0f);
		var rightGun = right.targetGunGroup.GetComponent<MultipleGunShootManager>();
		var leftGun = left.targetGunGroup.GetComponent<MultipleGunShootManager>();
		// The fighter is 400 m to +x, 100 m up and 300 m ahead of the bomber. Its yaw is
		// atan2(400, 300) = 53.1 degrees, inside the right turret's 0 to 180 and outside the
		// left's -180 to 0. Its pitch is atan(100 / 500) = 11.3 degrees up, which Unity reads back
		// as 360 - 11.3 on x.
		var fighter = Bandit(new Vector3(400f, 2100f, 300f), Vector3.zero);

		Engine.Run(10f);
		Assert.Same(fighter.transform, right.myTarget);
		Assert.Equal(53.1f, right.platformYaw.localEulerAngles.y, 0);
		Assert.Equal(360f - 11.3f, right.platformPitch.localEulerAngles.x, 0);
		Assert.True(rightGun.count < rightGun.fullLoad);
		// The left turret must stay without a target at yaw 0, with its gun still full.
		Assert.Null(left.myTarget);
		Assert.Equal(0f, left.platformYaw.localEulerAngles.y);
		Assert.Equal(leftGun.fullLoad, leftGun.count);
	}

	[Fact]
	public void SAM_pod_aims_at_its_gunners_target_and_holds_the_nearest_pitch_limit_for_one_below_it()
	{
		World();
		var radar = AllRoundRadar("SAMSite", new Vector3(0f, 500f, 0f));
		var site = radar.gameObject;
		var gunner = site.AddComponent<AIGunner>();
		gunner.simRadar = radar;
		gunner.tGun = Child(site, "Launcher").transform;
		var pod = site.AddComponent<SimSAMpod_controller>();
		pod.aiGunner = gunner;
		pod.tYaw = Child(site, "Yaw").transform;
		pod.tPitch = Child(pod.tYaw.gameObject, "Pitch").transform;
		pod.tYaws = pod.tPitchs = new Transform[0];
		// The target is 300 m to +x, 300 m up and 300 m ahead. That gives yaw 45 and pitch
		// atan(300 / 424.3) = 35.3 degrees up, read back as 360 - 35.3.
		var bandit = Bandit(new Vector3(300f, 800f, 300f), Vector3.zero);

		Engine.Run(12f);
		Assert.Same(bandit.transform, gunner.myTarget);
		Assert.Equal(45f, pod.tYaw.localEulerAngles.y, 0);
		Assert.Equal(360f - 35.3f, pod.tPitch.localEulerAngles.x, 0);

		// Moved 200 m below the site and 400 m ahead, the target lies atan(200 / 400) = 26.6
		// degrees down. The pod must face yaw 0 and hold pitch at 350, that is 10 degrees up.
		// DeltaAngle lets a yaw read as near 360 pass as 0.
		bandit.transform.position = new Vector3(0f, 300f, 400f);
		Engine.Run(12f);
		Assert.Equal(0f, Mathf.DeltaAngle(0f, pod.tYaw.localEulerAngles.y), 0);
		Assert.Equal(350f, pod.tPitch.localEulerAngles.x, 0);
	}

	[Fact]
	public void Soldier_runs_to_a_transport_with_a_free_seat_and_boards_it()
	{
		World();
		new GameObject("FlightEnvironment").tag = "FlightEnvironment";
		// The FlightEnvironment object, found by its tag, is given a NaviText with a style.
		GameObject.FindWithTag("FlightEnvironment").AddComponent<NaviText>().guiStyle = new GUIStyle();
		var truck = new GameObject("Truck");
		// Layer 10 matches the soldier's transportLayer mask of 1 << 10. The truck stands 20 m
		// from the soldier, with a kinematic body, a 6 x 3 x 10 m trigger box, two seats and one
		// deploy spot.
		truck.layer = 10;
		truck.transform.position = new Vector3(20f, 1.5f, 0f);
		var rig = truck.AddComponent<Rigidbody>();
		rig.isKinematic = true;
		var area = truck.AddComponent<BoxCollider>();
		area.isTrigger = true;
		area.size = new Vector3(6f, 3f, 10f);
		var transport = truck.AddComponent<SimTransportable>();
		transport.aircraft_rig = rig;
		transport.seats = new[] { Child(truck, "Seat0").transform, Child(truck, "Seat1").transform };
		transport.deploySpots = new[] { Child(truck, "Deploy").transform };

		var soldier = new GameObject("Soldier");
		soldier.layer = 21;
		soldier.transform.position = new Vector3(0f, 1f, 0f);
		soldier.AddComponent<CharacterController>();
		var ai = soldier.AddComponent<AI_Soldier>();
		ai.controller = soldier.AddComponent<SimpleCharacterMotor>();
		ai.transportLayer = 1 << 10;

		// Within 15 s the soldier must sit in seats[1], leaving one of the two seats free, and its
		// AI must be switched off while transported.
		Engine.Run(15f);
		Assert.Same(transport.seats[1], soldier.transform.parent);
		Assert.Equal(1, transport.availableSeat);
		Assert.Equal(1, transport.passengerCount);
		Assert.Equal(AI_Soldier.AIMode.Transporting, ai.actionMode);
		Assert.False(ai.isEnable);

		// The transport lets its passengers out (as its copies do when the owner releases them).
		transport.deploySpots[0].position = new Vector3(20f, 1f, 50f);
		// The release message is sent to the truck with the local player as its argument, after
		// the deploy spot was moved 50 m away.
		truck.SendMessage("RequestReleasePassengers", PhotonNetwork.player);
		Engine.Run(10f);
		Assert.Null(soldier.transform.parent);
		Assert.Equal(AI_Soldier.AIMode.Deployed, ai.actionMode);
		Assert.True(ai.isEnable && ai.controller.enabled);
		// The soldier must end deployed and enabled again, more than 3 m from the spot, with both
		// seats free.
		Assert.True(Vector3.Distance(soldier.transform.position, transport.deploySpots[0].position) > 3f);
		Assert.Equal(2, transport.availableSeat);
		Assert.Empty(Engine.Errors);
	}

	// Online through the instantiation data; offline (single player) the group sets them itself.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Master_spawns_an_AI_group_and_feeds_each_unit_team_skill_weapon_route_fuel_and_skin(bool online)
	{
		World();
		// A cloud save/restore manager object is added to the scene.
		new GameObject("CloudData").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		// The online case makes the client master of a room. The offline case turns on offline
		// mode and allows instantiation outside rooms.
		if (online) MasterInRoom();
		else
		{
			PhotonNetwork.InstantiateInRoomOnly = false;   // as GameManager starts offline
			PhotonNetwork.offlineMode = true;
		}

		// The networked AI prefab: its manager with the sync parts, and the plane it spawns.
		var plane = Plane(Vector3.zero, Vector3.zero, true).transform.parent.gameObject;
		var guns = plane.GetComponentInChildren<WeaponsManager>();
		var rocket = Child(guns.gameObject, "Rockets");
		// Rockets as a second weapon make index 1 a valid weaponIndex.
		guns.Weapons = new[] { guns.Weapons[0], rocket };
		var fuel = plane.AddComponent<SimFuelConsumption>();
		fuel.aircraftRigid = plane.GetComponent<Rigidbody>();
		fuel.dropTankRacks = new GameObject[0];
		var skins = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
		var skin = plane.AddComponent<UpgradableSkin>();
		skin.skins = skins;
		skin.renderers = new Renderer[] { Child(plane, "Body").AddComponent<MeshRenderer>() };
		// The network prefab holds a PhotonView, the AI manager with the plane as actorPrefab, and
		// the autopilot and damage sync components. It is registered in Resources for the group to
		// spawn.
		var net = new GameObject("AI_P51_network");
		net.AddComponent<PhotonView>();
		net.AddComponent<AIManagerNET>().actorPrefab = plane;
		net.AddComponent<SyncAutoPilot>();
		net.AddComponent<SyncDamage>();
		Resources.Add("AI_P51_network", Engine.Prefab(net));

		var spot = new GameObject("AxisGroup");
		spot.SetActive(false);
		spot.transform.position = new Vector3(0f, 1500f, 0f);
		var group = spot.AddComponent<AIGroupSpawnNET>();
		group.teamID = "Axis";
		// Both waypoints are given index 7. Each unit's route must later read 0 and 1 in order.
		group.wayPoints = new[] { Waypoint(7, new Vector3(0f, 1500f, 5000f)), Waypoint(7, new Vector3(5000f, 1500f, 5000f)) };
		group.AI_network_prefab = new[] { net };
		group.unitCount = 2;
		group.skillLevel = 0.6f;
		group.weaponIndex = 1;
		group.fuelLoadPercent = 50f;
		// These values (two units, skill 0.6, weapon 1, 50 % fuel, skin 1, a 1 s delay) are what
		// each spawned unit must end up with.
		group.skinSelect = 1;
		group.startDelay = 1f;
		spot.SetActive(true);

		// After 17 s there must be two unit managers. The first sits at the group's position; the
		// second is offset by -60 m in x and z.
		Engine.Run(17f);
		var units = Object.FindObjectsOfType<AIManagerNET>();
		Assert.Equal(2, units.Length);
		Assert.Equal(new Vector3(0f, 1500f, 0f), units[0].actor.transform.position);
		Assert.Equal(new Vector3(-60f, 1500f, -60f), units[1].actor.transform.position);
		foreach (var unit in units)
		{
			var am = unit.actor.GetComponentInChildren<ActionManager_AI>();
			Assert.Equal("Axis", am.teamID);
			Assert.Same(group.wayPoints, am.waypoints);
			Assert.Equal(new[] { 0, 1 }, new[] { am.waypoints[0].index, am.waypoints[1].index });
			Assert.Equal("Axis", am.waypoints[1].teamID);
			Assert.Equal(0.6f, am.targetSearchAI.dogfightAI.skillFactor);
			Assert.Equal(1, unit.actor.GetComponentInChildren<WeaponsManager>().currentWeaponIndex);
			var unitFuel = unit.actor.GetComponent<SimFuelConsumption>();
			// fuelLoadPercent 50 must leave each unit's internal fuel at half its maximum.
			Assert.Equal(unitFuel.maxIntFuel * 0.5f, unitFuel.currentIntFuel);
			Assert.Same(skins[1], unit.actor.GetComponentInChildren<MeshRenderer>().sharedMaterial);
			Assert.Same(am.aircraft.GetComponent<SimPlaneAutoPilot>(), unit.GetComponent<SyncAutoPilot>().autoPilot);
			Assert.Same(unit.actor, unit.GetComponent<SyncDamage>().actor);
			// No RPCs are checked offline. Online, each unit's view must have sent an autopilot
			// update and a waypoint sync whose first parameter is 0.
			if (!online) continue;
			Assert.Contains(PhotonNetwork.SentRPCs, r => r.methodName == "RPC_UpdateAutoPilot" && r.viewID == unit.photonView.viewID);
			Assert.Contains(PhotonNetwork.SentRPCs, r => r.methodName == "RPC_Sync_AI_Waypoint" && r.viewID == unit.photonView.viewID && (int)r.parameters[0] == 0);
		}
		var leader = units[0].actor.GetComponentInChildren<ActionManager_AI>();
		var wingman = units[1].actor.GetComponentInChildren<ActionManager_AI>();
		// The first unit must lead on the route, and the second must fly in formation on it.
		Assert.Equal(ActionManager_AI.AIMODE.WAYPOINT, leader.currentMode);
		Assert.Equal(ActionManager_AI.AIMODE.FORMATION, wingman.currentMode);
		Assert.Same(leader.myFormation.transform, wingman.followFlightAI.tTarget.parent);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Player_takes_the_door_gun_from_the_AI_gunner_with_the_aim_camera_and_the_autopilot_on()
	{
		// Built inactive like the prefabs. This test needs no World() call.
		var heli = new GameObject("Heli");
		heli.SetActive(false);
		var parked = Child(heli, "Parked");      // parts that only lend their state here
		parked.SetActive(false);
		var heliAP = parked.AddComponent<SimHeliAutoPilot>();
		heliAP.activate = true;
		var weapons = Child(heli, "Weapons").AddComponent<WeaponsManager>();
		var doorGun = Child(weapons.gameObject, "DoorGun");
		doorGun.AddComponent<MultipleGunShootManager>().Weapons = new[] { Child(doorGun, "Barrel") };
		weapons.Weapons = new[] { doorGun };
		weapons.Gunsights = new GameObject[0];
		weapons.AIGunnersToDisable = new AIGunner[0];
		// The AI gunner sits on the door gun and aims through its barrel, placed 2 m to +x.
		var gunner = doorGun.AddComponent<AIGunner>();
		gunner.tGun = doorGun.transform.Find("Barrel");
		gunner.tGun.localPosition = new Vector3(2f, 0f, 0f);

		// The aim mount starts yawed 30 degrees with its pan disabled. The controller is linked to
		// the pan, zoom, AI gunner, heli autopilot, weapons and barrel, with a hit mask of layer
		// 12 only.
		var mount = Child(heli, "AimMount");
		mount.transform.localEulerAngles = new Vector3(0f, 30f, 0f);
		var pan = mount.AddComponent<CameraMountAccelPan>();
		pan.heliAutoPilot = heliAP;
		pan.enabled = false;
		var control = mount.AddComponent<GunTurretController>();
		control.cameraMountAccelPan = pan;
		control.cameraMountZoomPan = parked.AddComponent<CameraMountZoomPan>();
		control.AIGunnerToDisable = gunner;
		control.heliAP = heliAP;
		control.wpManager = weapons;
		control.tGun = gunner.tGun;
		control.hitLayer = 1 << 12;
		// A 1 km wall, 1 m thick, centred at z = 200 on layer 12, so its near face is at z =
		// 199.5.
		var wall = new GameObject("Wall");
		wall.layer = 12;
		wall.transform.position = new Vector3(0f, 0f, 200f);
		wall.AddComponent<BoxCollider>().size = new Vector3(1000f, 1000f, 1f);
		// The main camera is named cameraAim; the test later renames it.
		var camera = new GameObject("cameraAim");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		heli.SetActive(true);

		// After 0.1 s the controller must be active, the AI gunner off and the pan enabled.
		Engine.Run(0.1f);
		Assert.True(control.isActive);
		Assert.False(gunner.enabled);
		Assert.True(pan.enabled);

		// The player pans the aim 30 degrees right (the tilt InputModuleController reads), then holds.
		InputModuleController.aileronControl = 1f;
		// Aileron input of 1 for 0.6 s, then 0, must leave the mount at yaw 30.
		Engine.Run(0.6f);
		InputModuleController.aileronControl = 0f;
		Engine.Run(0.1f);
		Assert.Equal(30f, mount.transform.localEulerAngles.y, 0);
		// 199.5 * tan 30 = 115.2, so (115.2, 0, 199.5) is where the line from the origin at 30
		// degrees yaw meets the wall's near face. The barrel at (2, 0, 0) must point straight at
		// that hit point.
		Assert.True(Vector3.Distance(new Vector3(115.2f, 0f, 199.5f), control.hitPoint) < 0.5f);
		Assert.Equal(0f, Vector3.Angle(control.hitPoint - gunner.tGun.position, gunner.tGun.forward), 0);

		// The rename is the only change. Within 1 s the controller must go inactive and give the
		// gun back to the AI gunner, with the barrel facing forward again.
		camera.name = "cameraCockpit";
		Engine.Run(1f);
		Assert.False(control.isActive);
		Assert.True(gunner.enabled);
		Assert.Equal(Vector3.forward, gunner.tGun.forward);
		Assert.Empty(Engine.Errors);
	}
}
