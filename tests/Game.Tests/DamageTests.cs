/*
 * Tests for health loss and death, damage to aircraft parts, repair and rearm in a base, and
 * ejection. Each test builds a small scene from bare GameObjects and components, drives it with
 * SendMessage calls and timed Engine.Run or Engine.Step advances, and then asserts on component
 * fields, spawned clones and the game's global counters. The static helpers build the shared
 * pieces. Several builders keep the root inactive while they wire fields and activate it at the
 * end, so component start-up sees the finished wiring. Tests that change a global restore it in a
 * finally block, and most tests end by requiring Engine.Errors to be empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs J21-J24: health and death, aircraft part damage, repair/rearm/refuel, eject.
public class DamageTests : GameTest
{
	// ---- the scene parts the jobs use ------------------------------------------------------


	// The flight environment: the room manager that scores, and the subtitle line for its texts.
	static GameObject FlightEnvironment()
	{
		// The tag is set so that code looking up the object by the "FlightEnvironment" tag finds
		// it. NaviText gets a non-null GUIStyle before anything draws with it.
		var env = new GameObject("FlightEnvironment");
		env.tag = "FlightEnvironment";
		env.AddComponent<PhotonView>();
		env.AddComponent<RoomManagerNET>();
		env.AddComponent<NaviText>().guiStyle = new GUIStyle();
		return env;
	}

	/// <summary>
	/// The "MainCamera" tag is what Camera.main looks for, so components that need the main camera
	/// find this one.
	/// </summary>
	static void MainCamera()
	{
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}


	/// <summary>
	/// Only health_total is set here. The tests run the engine before the first hit, and the
	/// current health then counts down from that total: 100 total minus a 60 hit leaves 40.
	/// </summary>
	static SimDamagablePart Unit(string name, int side, float health)
	{
		var go = new GameObject(name);
		go.AddComponent<BoxCollider>();
		var part = go.AddComponent<SimDamagablePart>();
		part.mySide = side;
		part.health_total = health;
		return part;
	}

	/// <summary>
	/// One barrel object is parented under the gun group. fullLoad is the round count that the
	/// reload tests expect count to return to.
	/// </summary>
	static MultipleGunShootManager GunGroup(GameObject parent, int rounds)
	{
		var guns = Child<MultipleGunShootManager>(parent, "Guns");
		guns.fullLoad = rounds;
		guns.Weapons = new[] { new GameObject("Barrel") };
		guns.Weapons[0].transform.parent = guns.transform;
		return guns;
	}

	// Holds the trigger for that many frames.
	static void Fire(MultipleGunShootManager guns, int frames)
	{
		// Each frame sends Trigger and then advances 0.02 s, so 30 frames hold the trigger for 0.6
		// s of game time.
		for (int i = 0; i < frames; i++) { guns.SendMessage("Trigger"); Engine.Step(0.02f); }
	}

	// The HUD canvas: the touch controls and the control-mode manager with every part the scene gives them.
	static AdvancedTouchControlController Hud()
	{
		// The canvas stays inactive until every field is filled, so the controls and mode manager
		// start with all their references set.
		var canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		var controls = Child<AdvancedTouchControlController>(canvas, "AdvTouchControl");
		var modes = canvas.AddComponent<BasicTouchControlManager>();
		Fill(controls);
		Fill(modes);
		// This link is not one of the kinds Fill creates, so it is set by hand after both
		// components are filled.
		modes.advTouchControl = controls;
		var stats = controls.statsTextManager = Child<StatTextManager>(canvas, "StatText");
		stats.textStatText = Child<Text>(stats.gameObject, "Text");
		stats.aud = stats.gameObject.AddComponent<AudioSource>();
		canvas.SetActive(true);
		return controls;
	}

	// Each inspector field of the UI kinds gets its own child object.
	static void Fill(Component c)
	{
		// GetFields without flags returns public fields only. Each GameObject field gets a new
		// child named after the field, and each Slider, Text, Button, RawImage or
		// JoystickController field gets a child carrying that component. Fields of any other type
		// are left untouched.
		foreach (var f in c.GetType().GetFields())
		{
			// Fields that already hold a value are skipped, so wiring done before Fill is kept.
			if (f.IsStatic || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null) continue;
			var t = f.FieldType;
			if (t == typeof(GameObject))
			{
				var go = new GameObject(f.Name);
				go.transform.parent = c.transform;
				f.SetValue(c, go);
			}
			else if (t == typeof(Slider) || t == typeof(Text) || t == typeof(Button) || t == typeof(RawImage) || t == typeof(JoystickController))
			{
				var go = new GameObject(f.Name);
				go.transform.parent = c.transform;
				f.SetValue(c, go.AddComponent(t));
			}
		}
	}

	// ---- J21 -------------------------------------------------------------------------------

	[Fact]
	public void A_unit_shot_to_zero_explodes_leaves_its_ruin_and_credits_the_killer()
	{
		// The name given here is what the truck later records as lastDamageByPlayerName.
		Spawn("Ace", 1);
		FlightEnvironment();
		// The kill counter is global, so the test checks for one more than this starting value.
		int kills = GlobalGameSession.my_Ground_kills;
		var truck = Unit("Truck", 2, 100f);
		truck.transform.position = new Vector3(10, 0, 30);
		truck.Ruined_prefab = Engine.Prefab(new GameObject("TruckRuin"));
		// Time passes before any hit so that the part's delayed start-up has finished.
		Engine.Run(5.1f);

		// As a bullet of the player's hits: the owner first, then the damage with the firing side.
		truck.SendMessage("SetLastDamageByPlayer", PhotonNetwork.player);
		// In the Vector2, x is the damage and y is the firing side. Side 1 against the truck's
		// side 2 counts, so 100 becomes 40. The second hit goes below zero and ends at 0.
		truck.SendMessage("Damage", new Vector2(60f, 1f));
		Assert.Equal(40f, truck.health);
		truck.SendMessage("SetLastDamageByPlayer", PhotonNetwork.player);
		truck.SendMessage("Damage", new Vector2(60f, 1f));
		// The 0.3 s lets the destruction spawn the ruin and credit the kill.
		Engine.Run(0.3f);

		Assert.True(truck.isDestroyed);
		Assert.Equal(0f, truck.health);
		var ruin = GameObject.Find("TruckRuin(Clone)");
		Assert.NotNull(ruin);
		Assert.Equal(new Vector3(10, 0, 30), ruin.transform.position);
		Assert.Equal(kills + 1, GlobalGameSession.my_Ground_kills);
		Assert.Equal("Ace", truck.lastDamageByPlayerName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Friendly_fire_and_armour_decide_which_hits_count_and_a_unit_arms_its_weapons_with_its_side()
	{
		// The friendly-fire switch is global, so the finally block puts back the value seen here.
		bool saved = GlobalNetwork.isAllowFriendlyFires;
		try
		{
			var ship = Unit("Destroyer", 2, 1000f);
			// The gun is added to an inactive object and parented before activation. The ship's
			// start-up then passes its side 2 down to it.
			var gunGo = new GameObject("Deck gun");
			gunGo.SetActive(false);
			var gun = gunGo.AddComponent<SimMachineGun>();
			gun.goBullet = Engine.Prefab(new GameObject("Shell"));
			gunGo.transform.parent = ship.transform;
			gunGo.SetActive(true);
			var tank = Unit("Tank", 2, 1000f);
			tank.unitType = GlobalPilotProfile.UnitType.AMOR1;
			Engine.Run(5.1f);
			Assert.Equal(2, gun.mySide);
			Assert.False(ship.IsInvoking("SlowStart"));   // the side is passed on once more, not for ever

			// With friendly fire off, a side-2 hit on the side-2 ship changes neither its health
			// nor lastDamageBySide. A side-1 hit of 50 takes it to 950.
			GlobalNetwork.isAllowFriendlyFires = false;
			ship.SendMessage("Damage", new Vector2(50f, 2f));
			Assert.Equal(1000f, ship.health);
			Assert.Equal(-1, ship.lastDamageBySide);
			ship.SendMessage("Damage", new Vector2(50f, 1f));
			Assert.Equal(950f, ship.health);

			// With friendly fire on, the same side-2 hit now counts: 950 minus 50 is 900.
			GlobalNetwork.isAllowFriendlyFires = true;
			ship.SendMessage("Damage", new Vector2(50f, 2f));
			Assert.Equal(900f, ship.health);

			// The AMOR1 armour ignores a 99 hit but takes a 100 hit in full, 1000 to 900.
			tank.SendMessage("Damage", new Vector2(99f, 1f));
			Assert.Equal(1000f, tank.health);
			tank.SendMessage("Damage", new Vector2(100f, 1f));
			Assert.Equal(900f, tank.health);
		}
		finally { GlobalNetwork.isAllowFriendlyFires = saved; }
	}

	// ---- J22 -------------------------------------------------------------------------------

	// An aircraft with a fuel tank part: the SimDamagePartBlowUp hands its parts the rigidbody.
	static GasTankDamageController AircraftWithTank(out SimDamagablePart aircraft)
	{
		var plane = new GameObject("P-51");
		plane.SetActive(false);
		var rig = plane.AddComponent<Rigidbody>();
		rig.useGravity = false;
		aircraft = plane.AddComponent<SimDamagablePart>();
		aircraft.health_total = 1000f;
		plane.AddComponent<SimDamagePartBlowUp>();
		plane.AddComponent<StateSyncNET>();
		var tankGo = new GameObject("LeftTank");
		tankGo.transform.parent = plane.transform;
		tankGo.AddComponent<BoxCollider>();
		var part = tankGo.AddComponent<PartialDamageController>();
		// Damage sent upwards from the tank reaches this aircraft model. A 600 hit on 1000 leaves
		// 400 and puts the part at 40 percent.
		part.simDamage = aircraft;
		part.damagableObjects = new GameObject[0];
		var tank = tankGo.AddComponent<GasTankDamageController>();
		// A fire is expected as the tank's single child once the tank is hit.
		tank.fire_smoke_prefabs = new[] { Engine.Prefab(new GameObject("TankFire")) };
		tank.partBreaks = new PartBreakableController[0];
		tank.otherGasTanks = new GasTankDamageController[0];
		plane.SetActive(true);
		return tank;
	}

	[Fact]
	public void A_hit_fuel_tank_burns_its_part_down_and_after_a_repair_it_can_burn_again()
	{
		var tank = AircraftWithTank(out var aircraft);
		var part = tank.GetComponent<PartialDamageController>();
		Engine.Run(5.1f);

		tank.SendMessageUpwards("Damage", new Vector2(600f, 2f));   // as a bullet hitting the tank
		Assert.Equal(400f, aircraft.health);
		Assert.Equal(40f, part.myHealthPercentage, 3);
		Assert.Equal(1, tank.transform.childCount);   // the fire
		// The burning costs the part about one percent per second: 40 becomes 37 after 3.05 s.
		Engine.Run(3.05f);
		Assert.Equal(37f, part.myHealthPercentage, 3);

		// Repair removes the fire child, restores 1000 health and 100 percent, and stops the burn,
		// since the part is still at 100 two seconds later.
		aircraft.BroadcastMessage("RePair");   // as the base's Reload does
		Engine.Step(0.02f);
		Assert.Equal(0, tank.transform.childCount);
		Assert.Equal(1000f, aircraft.health);
		Assert.Equal(100f, part.myHealthPercentage);
		Engine.Run(2f);
		Assert.Equal(100f, part.myHealthPercentage);

		// A new hit relights the fire, which shows that repair also reset the burn state: 40 drops
		// to 39 after 1.05 s.
		tank.SendMessageUpwards("Damage", new Vector2(600f, 2f));
		Assert.Equal(1, tank.transform.childCount);
		Engine.Run(1.05f);
		Assert.Equal(39f, part.myHealthPercentage, 3);
		Assert.Empty(Engine.Errors);
	}

	// A plane's damage model, downed by its parts and not at zero health, with a wing part of it.
	static PartialDamageController DamagedByParts(GameObject plane, string wing)
	{
		var aircraft = plane.AddComponent<SimDamagablePart>();
		aircraft.health_total = 1000f;
		// With DamageModelV2 the plane is downed through its parts rather than at zero health.
		aircraft.DamageModelV2 = true;
		plane.AddComponent<SimDamagePartBlowUp>();
		plane.AddComponent<StateSyncNET>();
		var go = new GameObject(wing);
		go.transform.parent = plane.transform;
		go.AddComponent<BoxCollider>();
		var part = go.AddComponent<PartialDamageController>();
		part.simDamage = aircraft;
		part.damagableObjects = new GameObject[0];
		return part;
	}

	[Fact]
	public void Hits_on_a_wing_shrink_its_lift_area_and_break_off_its_aileron()
	{
		var plane = new GameObject("Spitfire");
		plane.SetActive(false);
		plane.AddComponent<Rigidbody>().useGravity = false;
		var part = DamagedByParts(plane, "LeftWing");
		var wing = part.gameObject;
		var airfoil = plane.AddComponent<SimAirfoil>();
		airfoil.enabled = false;   // the flight model (J05) is not run here; its wing data is
		airfoil.wingArea = 10f;
		var wingDamage = wing.AddComponent<AirfoilDamageController>();
		wingDamage.targetAirfoil = airfoil;
		var aileron = new GameObject("LeftAileron");
		aileron.transform.parent = wing.transform;
		wingDamage.controlSurfacePivot = aileron;
		plane.SetActive(true);
		Engine.Run(5.1f);

		// 300 + 300 + 500 = 1100, more than the 1000 total, so the wing part ends at or below zero
		// and the wing area drops below 10.
		foreach (float hit in new[] { 300f, 300f, 500f })   // as bullets hitting the wing
			wing.SendMessageUpwards("Damage", new Vector2(hit, 2f));
		Assert.True(part.myHealthPercentage <= 0f);
		Assert.True(airfoil.wingArea < 10f);
		// After 2.1 s the aileron is hidden, a LeftAileron(Clone) debris object exists, and
		// control_damage reads 0.
		Engine.Run(2.1f);

		Assert.False(aileron.activeSelf);
		Assert.NotNull(GameObject.Find("LeftAileron(Clone)"));   // the debris
		Assert.Equal(0f, airfoil.control_damage);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void A_part_shot_off_an_AI_plane_falls_away_and_its_pilot_ejects_ending_the_network_sync()
	{
		PhotonNetwork.offlineMode = true;   // this client runs the AI (master)
		var net = new GameObject("AI_Zero_network");
		net.SetActive(false);
		net.AddComponent<PhotonView>();
		var sync = net.AddComponent<SyncMovement>();
		var plane = new GameObject("Zero");
		plane.transform.parent = net.transform;
		sync.rigActor = plane.AddComponent<Rigidbody>();   // the actor's body, as its AIManagerNET hands it over
		sync.rigActor.useGravity = false;
		var wing = DamagedByParts(plane, "RightWing").gameObject;
		plane.AddComponent<CarpetBombing_AI>().weaponDrops = new WeaponDrop[0];
		var breakable = wing.AddComponent<PartBreakableController>();
		// A break on this part reports a crash, which renames the plane with a "_downed" suffix.
		breakable.willReportCrashWhenBreak = true;
		breakable.targetGameObjects = new GameObject[0];
		breakable.targetToDestroyGameObjects = new GameObject[0];
		breakable.childParts = new PartBreakableController[0];
		net.SetActive(true);
		plane.BroadcastMessage("SetAIAircraft");   // as AIManagerNET marks its actor
		Engine.Run(5.1f);

		// A single 700 hit from side 1 breaks the wing part.
		wing.SendMessageUpwards("Damage", new Vector2(700f, 1f));
		Assert.True(breakable.isBroken);
		Assert.EndsWith("_downed", plane.name);
		// After 1.1 s the wing is detached, but the network sync is still there. It goes only
		// after the further 10 s, once the pilot has ejected.
		Engine.Run(1.1f);
		Assert.Null(wing.transform.parent);
		Assert.NotNull(net.GetComponent<SyncMovement>());

		Engine.Run(10f);
		Assert.Null(net.GetComponent<SyncMovement>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void A_remote_wing_hit_breaks_no_aileron_and_a_remote_aileron_hit_breaks_that_aileron()
	{
		// The observer copy has only the control-surface renders. Elevator and rudder get empty
		// arrays, so only the ailerons can change.
		var copy = new GameObject("P-51 observer");
		copy.SetActive(false);
		copy.AddComponent<Rigidbody>().useGravity = false;
		var controls = copy.AddComponent<SimPlaneDamageControlSystem>();
		var leftAil = new GameObject("LeftAileron");
		leftAil.transform.parent = copy.transform;
		var rightAil = new GameObject("RightAileron");
		rightAil.transform.parent = copy.transform;
		controls.ail_left_renders = new[] { leftAil };
		controls.ail_right_renders = new[] { rightAil };
		controls.ele_renders = new GameObject[0];
		controls.rud_renders = new GameObject[0];
		copy.SetActive(true);
		Engine.Step(0.02f);

		// What PlayerMessageManagerNET.RPC_PlaneDamageSync passes to the remote copy.
		copy.BroadcastMessage("PlaneDamageSync", "RightWing");
		// "RightWing" hides neither aileron, while the "RightAil" message below hides only the
		// right one and sets isRightAilDamaged.
		Engine.Run(2.5f);
		Assert.True(leftAil.activeSelf);
		Assert.True(rightAil.activeSelf);

		copy.BroadcastMessage("PlaneDamageSync", "RightAil");
		Engine.Run(2.5f);
		Assert.True(leftAil.activeSelf);
		Assert.False(rightAil.activeSelf);
		Assert.True(controls.isRightAilDamaged);
	}

	// ---- J23 -------------------------------------------------------------------------------

	[Fact]
	public void Stopping_in_a_friendly_base_restores_ammunition_and_health()
	{
		// The player's side 1 matches the base's side 1.
		Global.playerSide = 1;
		Global.PlayerAircraftType = "land_fighter";
		FlightEnvironment();
		var baseZone = new GameObject("Base");
		// The base trigger spans -50 to 50 on x. The plane's box starts at 55 to 65 and moves at
		// 0.5 m/s. After the 0.6 s of fire and the 5 s and 6 s runs (11.6 s in all), its near edge
		// is at about 49.2, inside the base.
		baseZone.AddComponent<BoxCollider>().size = new Vector3(100, 100, 100);
		baseZone.GetComponent<Collider>().isTrigger = true;
		baseZone.AddComponent<Reload>().mySide = 1;

		var plane = new GameObject("P-51");
		plane.SetActive(false);
		plane.tag = "Player";
		plane.transform.position = new Vector3(60, 0, 0);
		var rig = plane.AddComponent<Rigidbody>();
		rig.useGravity = false;
		rig.velocity = new Vector3(-0.5f, 0, 0);   // taxiing in slowly
		plane.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
		MainCamera();
		var health = plane.AddComponent<SimDamagablePart>();
		health.health_total = 1000f;
		var guns = GunGroup(plane, 100);
		plane.SetActive(true);

		// Thirty frames of fire use up some of the 100 rounds.
		Fire(guns, 30);
		Assert.True(guns.count < 100);
		Engine.Run(5f);
		plane.SendMessage("Damage", new Vector2(400f, 2f));
		Assert.Equal(600f, health.health);

		// Inside the base and slow, the plane gets back all 100 rounds and its full 1000 health.
		Engine.Run(6f);
		Assert.Equal(100, guns.count);
		Assert.Equal(1000f, health.health);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Static_guns_rearm_themselves_every_period()
	{
		var flak = new GameObject("Flak 88");
		flak.SetActive(false);
		// The 10 s period is traced below: 0.6 s of fire plus 9 s stays short of it, and the extra
		// 0.5 s passes it and refills the guns to 20.
		flak.AddComponent<ReloadAuto>().delaytime_ins_s = 10f;
		var guns = GunGroup(flak, 20);
		guns.isAI = true;
		flak.SetActive(true);

		Fire(guns, 30);
		int left = guns.count;
		Assert.True(left < 20);
		Engine.Run(9f);
		Assert.Equal(left, guns.count);
		Engine.Run(0.5f);
		Assert.Equal(20, guns.count);
	}

	// ---- J24 -------------------------------------------------------------------------------

	[Fact]
	public void Both_eject_sliders_fire_the_seat_open_the_chute_and_count_the_ejection()
	{
		PhotonNetwork.offlineMode = true;
		new GameObject("SeaLevel").tag = "SeaLevel";
		FlightEnvironment();
		var camManager = new GameObject("CamManager");
		camManager.tag = "CamManager";
		camManager.AddComponent<CameraManager>().cameraControllers = new CameraController[0];
		var controls = Hud();
		// Both sliders start at 1, and each change calls OnValueChange_Eject. Moving them to 0 is
		// the ejection gesture.
		controls.sldEjectL.value = 1f;
		controls.sldEjectR.value = 1f;
		controls.sldEjectL.onValueChanged.AddListener(v => controls.OnValueChange_Eject());
		controls.sldEjectR.onValueChanged.AddListener(v => controls.OnValueChange_Eject());
		// The eject counter is global, so the test expects one more than this baseline.
		int ejections = GlobalGameSession.my_Eject;

		var pilot = new GameObject("EjectedPilot");
		pilot.AddComponent<BoxCollider>();
		var pc = pilot.AddComponent<EjectionPilotController>();
		pc.downedPilotPrefabName = "";
		pc.tCG = new GameObject("CG").transform;
		pc.tCG.parent = pilot.transform;
		pc.go_2_ChuteOpen = new GameObject("Chute");
		pc.go_2_ChuteOpen.transform.parent = pilot.transform;
		pc.goSeat = new GameObject("SeatMesh");
		pc.goSeat.transform.parent = pilot.transform;
		// The seat instantiates this prefab. The test later finds the fired copy with
		// FindObjectOfType.
		Engine.Prefab(pilot);

		var plane = new GameObject("P-51");
		plane.SetActive(false);
		plane.tag = "Player";
		var rig = plane.AddComponent<Rigidbody>();
		// The kinematic body holds the plane at 800 m, so the 805 m check measures only the seat's
		// own climb.
		rig.isKinematic = true;
		plane.AddComponent<InitControlMode>().controlMode = BasicTouchControlManager.ControlMode.AIRCRAFT;
		var seat = Child<EjectionSeatManager>(plane, "Seat");
		seat.platformRigid = rig;
		seat.aircraftControl = plane.AddComponent<SimAircraftControl>();
		seat.prefab_ejection_seat = pilot;
		var seated = new GameObject("PilotInCockpit");
		seated.transform.parent = seat.transform;
		seat.gos_to_disable = new[] { seated };
		seat.gos_to_enable = new GameObject[0];
		plane.transform.position = new Vector3(0, 800, 0);
		plane.SetActive(true);
		Engine.Run(10.5f);
		Assert.True(controls.sldEjectL.gameObject.activeInHierarchy);

		// Moving one slider alone leaves the seat unfired after 2 s. The second slider fires it.
		controls.sldEjectL.value = 0f;
		Engine.Run(2f);
		Assert.False(seat.isEjected);   // one slider is not enough
		controls.sldEjectR.value = 0f;
		Engine.Run(1.1f);

		Assert.True(seat.isEjected);
		// Ejection turns off both stick and throttle input and hides the seated pilot.
		Assert.False(seat.aircraftControl.enablePilotInput || seat.aircraftControl.enableThrottleInput);
		Assert.False(seated.activeSelf);
		Assert.EndsWith("_downed", plane.name);
		Assert.Equal(ejections + 1, GlobalGameSession.my_Eject);
		var fired = Object.FindObjectOfType<EjectionPilotController>();
		Assert.NotNull(fired);

		// After 3 s the fired pilot is detached and above 805 m with its chute still closed. By
		// 6.5 s the seat mesh has fallen away with a collider and the chute is open.
		Engine.Run(3f);
		Assert.Null(fired.transform.parent);
		Assert.True(fired.transform.position.y > 805f);   // rocketed clear of the aircraft
		Assert.False(fired.go_2_ChuteOpen.activeSelf);
		Engine.Run(3.5f);
		Assert.Null(fired.goSeat.transform.parent);
		Assert.NotNull(fired.goSeat.GetComponent<Collider>());   // the seat falls as a solid body
		Assert.True(fired.go_2_ChuteOpen.activeSelf);
		float chuteOpenHeight = fired.transform.position.y;
		Engine.Run(30f);
		Assert.True(fired != null);   // still under the chute: its lifetime is 600 s, not TimedDestroy's 30
		Assert.True(fired.transform.position.y < chuteOpenHeight);   // the motor has burnt out
		Assert.Empty(Engine.Errors);
	}
}
