/*
 * Tests of weapon selection, guns, bombs, a targeting pod, missile seekers, radar and a gyro
 * gunsight. Each test builds a small scene from the static helpers, advances simulated time with
 * Engine.Run or Engine.Step, and then asserts on component fields, the weapon text and an empty
 * Engine.Errors. Several helpers create an object inactive, wire its fields and only then activate
 * it, so the components start up with their references already set. Tests that change global
 * settings (GlobalNetwork, GlobalGamePlayInterface) restore them in a finally block so later tests
 * see the defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs J15-J20: select and fire weapons, guns and bullets, bombs, missiles, radar, gunsights.
public class WeaponsTests : GameTest
{
	// ---- the scene parts the jobs use ------------------------------------------------------


	// The touch-control canvas: the weapon text and button, and what its Update reads.
	static AdvancedTouchControlController TouchControls()
	{
		// Created inactive so every controller field below is assigned before the component is
		// enabled; SetActive(true) at the end enables it with the wiring in place.
		var go = new GameObject("Gui_Canvas_B_AdvTouchControl");
		go.SetActive(false);
		var c = go.AddComponent<AdvancedTouchControlController>();
		c.sldThrottle = Child<Slider>(go, "Throttle");
		c.sldRudder = Child<Slider>(go, "Rudder");
		c.textTHRPercent = Child<Text>(go, "THR");
		c.textWEAPON = Child<Text>(go, "WEAPON");
		c.buttonWeapon = Child<Button>(go, "Weapon");
		c.buttonJettison = Child<Button>(go, "Jettison");
		c.vehicle_joystickController = Child<JoystickController>(go, "Joystick");
		// Wiring TapWeapon to the button lets tests press it with onClick.Invoke() instead of
		// calling the controller directly.
		c.buttonWeapon.onClick.AddListener(c.TapWeapon);
		go.SetActive(true);
		return c;
	}


	// The player's aircraft (inactive until the test has set it up) with its weapons manager.
	static WeaponsManager PlayerAircraft(out GameObject plane)
	{
		// Left inactive on purpose: the caller must fill wm.Weapons and then call
		// plane.SetActive(true), as every test that uses this helper does.
		plane = new GameObject("P-51");
		plane.SetActive(false);
		plane.tag = "Player";
		var wm = Child<WeaponsManager>(plane, "Weapons");
		wm.Gunsights = new GameObject[0];
		wm.AIGunnersToDisable = new AIGunner[0];
		wm.tapFires = new GameObject[0];
		return wm;
	}

	/// <summary>
	/// Builds a gun group under the weapons object and re-parents the given guns to it. At 600
	/// rounds per minute the group may fire one round every 0.1 s, so a load of 3 is spent well
	/// within a one-second trigger hold.
	/// </summary>
	static MultipleGunShootManager GunGroup(WeaponsManager wm, string desc, int rounds, params GameObject[] guns)
	{
		var g = Child<MultipleGunShootManager>(wm.gameObject, "Guns");
		g.weaponDesc = desc;
		g.fullLoad = rounds;
		g.fireRatePerMinute = 600;
		g.Weapons = guns;
		foreach (var gun in guns) gun.transform.parent = g.transform;
		return g;
	}

	/// <summary>
	/// Inactive while goBullet and collidersToIgnore are set, then activated, so SimMachineGun
	/// starts with its bullet prefab and ignore list already assigned.
	/// </summary>
	static GameObject Gun(GameObject bullet)
	{
		var go = new GameObject("Gun");
		go.SetActive(false);
		var gun = go.AddComponent<SimMachineGun>();
		gun.goBullet = bullet;
		gun.collidersToIgnore = new Collider[0];
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// Registers both the splash object and the bullet through Engine.Prefab and returns the bullet
	/// prefab. The bullet has a trigger collider and a Rigidbody without gravity, so it flies
	/// straight at bulletSpeed.
	/// </summary>
	static GameObject BulletPrefab(float damage, float speed)
	{
		var go = new GameObject("Bullet");
		var b = go.AddComponent<SimBullet>();
		b.damage = damage;
		b.bulletSpeed = speed;
		b.splashExplosive = Engine.Prefab(new GameObject("Splash"));
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<Rigidbody>().useGravity = false;
		return Engine.Prefab(go);
	}

	/// <summary>
	/// A damageable box of the given edge size, side and total health. Tests pass side 2 for
	/// targets, against the player's side 1.
	/// </summary>
	static SimDamagablePart Target(string name, Vector3 position, float size, int side, float health)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>().size = Vector3.one * size;
		var part = go.AddComponent<SimDamagablePart>();
		part.mySide = side;
		part.health_total = health;
		return part;
	}

	/// <summary>
	/// Tagged "Aircraft" and put on layer 15, the layer that Radar's mask 1 &lt;&lt; 15 (bit 15)
	/// selects. The 10 m box collider is what the radar can detect.
	/// </summary>
	static Transform Contact(string name, Vector3 position, Vector3 heading)
	{
		var go = new GameObject(name);
		go.tag = "Aircraft";
		go.layer = 15;
		go.transform.position = position;
		go.transform.forward = heading;
		go.AddComponent<BoxCollider>().size = Vector3.one * 10f;
		return go.transform;
	}

	static SimRadar Radar(GameObject go)
	{
		var radar = go.AddComponent<SimRadar>();
		// Only layer 15 is searched, within 5000 m. The fire-control test moves its target to 9000
		// m to break the lock.
		radar.targetLayer = 1 << 15;
		radar.radarRange = 5000f;
		return radar;
	}

	// ---- J15 -------------------------------------------------------------------------------

	[Fact]
	public void Weapon_button_selects_the_next_weapon_and_shows_its_description()
	{
		var controls = TouchControls();
		var wm = PlayerAircraft(out var plane);
		var guns = GunGroup(wm, ".50 cal", 400);
		var bombs = Child<WeaponDrop>(wm.gameObject, "Bombs");
		bombs.weaponDesc = "500 lb bombs";
		bombs.fullLoad = 2;
		bombs.loads = new GameObject[0];
		wm.Weapons = new[] { guns.gameObject, bombs.gameObject };
		plane.SetActive(true);

		// The weapon text and button are checked only after 3.1 s of simulated time have run.
		Engine.Run(3.1f);
		// The label reads "<weaponDesc> x <count>", and it starts on the first weapon with its
		// full load.
		Assert.Equal(".50 cal x 400", controls.textWEAPON.text);
		Assert.True(controls.buttonWeapon.gameObject.activeSelf);

		// The first press moves the index from 0 to 1. With two weapons, the second press below
		// wraps back to index 0 and the gun label.
		controls.buttonWeapon.onClick.Invoke();
		Assert.Equal(1, wm.currentWeaponIndex);
		Assert.Equal("500 lb bombs x 2", controls.textWEAPON.text);

		controls.buttonWeapon.onClick.Invoke();
		Assert.Equal(".50 cal x 400", controls.textWEAPON.text);
		Assert.Empty(Engine.Errors);
	}

	// ---- J16 -------------------------------------------------------------------------------

	[Fact]
	public void Holding_fire_puts_each_round_into_the_target_with_the_shooter_credited()
	{
		// Registers the player as "Ace" on side 1; the damage-credit asserts below expect exactly
		// this name and side.
		Spawn("Ace", 1);
		var controls = TouchControls();
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var wm = PlayerAircraft(out var plane);
		var guns = GunGroup(wm, ".50 cal", 3, Gun(BulletPrefab(10f, 820f)));
		wm.Weapons = new[] { guns.gameObject };
		var target = Target("Truck", new Vector3(0, 0, 100), 30f, 2, 100f);
		plane.SetActive(true);
		Engine.Run(6f);   // past the target's spawn grace

		// Holding fire for 1 s could allow up to 10 rounds at 600 per minute, but the group holds
		// 3. The extra 0.5 s lets the last 820 m/s round cover the 100 m to the truck.
		controls.TapFire();
		Engine.Run(1f);
		controls.TapFireRelease();
		Engine.Run(0.5f);

		Assert.Equal(0, guns.count);
		// Three hits of 10 damage each: 100 - 3 * 10 = 70.
		Assert.Equal(70f, target.health);
		Assert.Equal("Ace", target.lastDamageByPlayerName);
		Assert.Equal(1, target.lastDamageBySide);
		Assert.Equal(".50 cal x 0", controls.textWEAPON.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void Gravity_shells_leave_with_the_carriers_speed_added_and_the_continuous_sound_plays_only_while_firing()
	{
		var group = new GameObject("Flak");
		group.SetActive(false);
		var shell = new GameObject("Shell");
		var sb = shell.AddComponent<SimBulletGravity>();
		sb.bulletSpeed = 300f;
		sb.isExplosive = false;
		shell.AddComponent<BoxCollider>().isTrigger = true;
		shell.AddComponent<Rigidbody>().useGravity = false;
		Engine.Prefab(shell);
		var gunGo = Gun(shell);
		var carrier = new GameObject("Carrier").AddComponent<Rigidbody>();
		carrier.useGravity = false;
		// The carrier moves at 100 m/s along z, so a shell leaving at 300 m/s relative to the gun
		// should move at 400 m/s.
		carrier.velocity = new Vector3(0, 0, 100f);
		gunGo.GetComponent<SimMachineGun>().aircraftRig = carrier;
		gunGo.GetComponent<SimMachineGun>().isAI = true;
		gunGo.transform.parent = group.transform;
		var guns = group.AddComponent<MultipleGunShootManager>();
		guns.fullLoad = 10;
		guns.Weapons = new[] { gunGo };
		guns.isAI = true;
		guns.continous_sound = true;
		var sound = group.AddComponent<AudioSource>();
		group.SetActive(true);
		// One step with the group active before any Trigger is sent.
		Engine.Step(0.02f);

		// Ten Trigger messages, one per 0.02 s step, keep the gun firing for about 0.2 s while the
		// continuous sound is checked.
		for (int i = 0; i < 10; i++) { group.SendMessage("Trigger"); Engine.Step(0.02f); }
		Assert.False(sound.mute);
		var fired = Object.FindObjectOfType<SimBulletGravity>();
		Assert.Equal(400f, fired.GetComponent<Rigidbody>().velocity.z, 1);

		// About 0.3 s with no Trigger must leave the continuous sound muted again.
		Engine.Run(0.3f);
		Assert.True(sound.mute);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void With_unlimited_cannon_saved_an_emptied_gun_reloads_itself_after_30_seconds()
	{
		// The three flags are captured so the finally block can put them back after LoadDefault.
		bool collisions = GlobalNetwork.isAllowCollisions, friendlyFire = GlobalNetwork.isAllowFriendlyFires, publicGame = GlobalNetwork.isPublicSelected;
		PlayerPrefs.SetInt("MaxPlayersPerRoom", 8);
		PlayerPrefs.SetInt("isUnlimitedCannon", 1);
		GlobalNetwork.LoadSettings();   // as GameManager.Start does
		try
		{
			var env = new GameObject("FlightEnvironment");
			env.tag = "FlightEnvironment";
			env.AddComponent<NaviText>().guiStyle = new GUIStyle();
			var group = new GameObject("Cannon");
			group.SetActive(false);
			var guns = group.AddComponent<MultipleGunShootManager>();
			guns.fullLoad = 4;
			guns.Weapons = new[] { new GameObject("Barrel") };
			guns.Weapons[0].transform.parent = group.transform;
			group.SetActive(true);

			// Forty triggers over 0.8 s are enough to spend the four-round load.
			for (int i = 0; i < 40; i++) { group.SendMessage("Trigger"); Engine.Step(0.02f); }
			Assert.Equal(0, guns.count);
			// After 29 s more the gun is still empty; by 30.5 s it has refilled to fullLoad (4).
			Engine.Run(29f);
			Assert.Equal(0, guns.count);
			Engine.Run(1.5f);
			Assert.Equal(4, guns.count);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			GlobalNetwork.LoadDefault();
			GlobalNetwork.isAllowCollisions = collisions;
			GlobalNetwork.isAllowFriendlyFires = friendlyFire;
			GlobalNetwork.isPublicSelected = publicGame;
		}
	}

	// ---- J17 -------------------------------------------------------------------------------

	[Fact]
	public void A_released_bomb_explodes_on_the_ground_with_damage_falling_off_with_distance()
	{
		Spawn("Ace", 1);
		var controls = TouchControls();
		var wm = PlayerAircraft(out var plane);
		// Kinematic, so the plane stays at 200 m while the bomb falls.
		var rig = plane.AddComponent<Rigidbody>();
		rig.isKinematic = true;
		var pylon = new GameObject("Pylon");
		pylon.transform.parent = plane.transform;
		pylon.transform.localPosition = Vector3.zero;

		var bomb = new GameObject("Bomb");
		var sb = bomb.AddComponent<SimBomb>();
		sb.damage = 10000f;
		sb.damageRadius = 50f;
		sb.ExplodeOnContact = true;
		bomb.AddComponent<BoxCollider>().isTrigger = true;
		bomb.AddComponent<Rigidbody>();
		bomb.AddComponent<FixedJoint>();
		Engine.Prefab(bomb);

		var drop = Child<WeaponDrop>(wm.gameObject, "Bombs");
		drop.weaponDesc = "500 lb bombs";
		drop.fullLoad = 1;
		drop.dropRate = 10;
		var hanger = Child<WeaponHanger>(drop.gameObject, "Hanger");
		hanger.attachGO = pylon;
		hanger.playerRigid = rig;
		hanger.ordnance_prefab = bomb;
		drop.loads = new[] { hanger.gameObject };
		wm.Weapons = new[] { drop.gameObject };

		var ground = new GameObject("Ground");
		ground.layer = 8;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		// The ground box is 1 m thick and centred at y = -0.5, so its top surface is at y = 0, on
		// layer 8.
		ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
		var near = Target("Tank near", new Vector3(20, 1, 0), 2f, 2, 20000f);
		var far = Target("Tank far", new Vector3(60, 1, 0), 2f, 2, 20000f);
		plane.transform.position = new Vector3(0, 200, 0);
		plane.SetActive(true);
		// From 200 m, a fall under standard gravity takes about sqrt(2 * 200 / 9.81) ≈ 6.4 s,
		// inside the 8 s run after release.
		Engine.Run(3.2f);

		controls.TapFire();
		Engine.Run(0.5f);
		controls.TapFireRelease();
		// The single load has already left the rack during the 0.5 s hold.
		Assert.Equal(0, drop.count);
		Engine.Run(8f);

		// An exploded bomb leaves no SimBomb in the scene.
		Assert.Null(Object.FindObjectOfType<SimBomb>());
		// damage - distance^2, the bomb bursting within a metre or two of the ground
		Assert.InRange(20000f - near.health, 10000f - 20f * 20f - 5f, 10000f - 20f * 20f);
		// The far tank is 60 m away, beyond damageRadius (50): the assert still expects 10000 -
		// 3600 = 6400 damage, with the same 5-point allowance.
		Assert.InRange(20000f - far.health, 10000f - 60f * 60f - 5f, 10000f - 60f * 60f);
		Assert.Equal("Ace", far.lastDamageByPlayerName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void A_pod_trigger_that_designates_nothing_leaves_the_pod_camera_on()
	{
		var controls = TouchControls();
		var wm = PlayerAircraft(out var plane);
		var drop = Child<WeaponDrop>(wm.gameObject, "TV bombs");
		drop.weaponDesc = "TV bombs";
		drop.fullLoad = 2;
		drop.loads = new GameObject[0];
		var pod = Child<SimTV_TGP>(drop.gameObject, "Pod");
		pod.guideCamera = Child<Camera>(pod.gameObject, "Pod camera");
		pod.tvScreen = Child<MeshRenderer>(plane, "TV screen");
		pod.goWeaponRack = drop.gameObject;
		pod.weaponManager = wm;
		pod.weaponDropManager = drop;
		wm.Weapons = new[] { drop.gameObject };
		plane.SetActive(true);
		Engine.Run(3.2f);
		// The pod camera is already on before any trigger.
		Assert.True(pod.guideCamera.enabled);

		// the pod looks at the empty sky, and the rack's first drop is not due yet
		controls.TapFire();
		Engine.Run(0.5f);
		controls.TapFireRelease();
		Engine.Run(1f);
		// Both loads are still on the rack, so nothing was dropped.
		Assert.Equal(2, drop.count);
		Assert.True(pod.guideCamera.enabled);
		Assert.Empty(Engine.Errors);
	}

	// ---- J18 -------------------------------------------------------------------------------

	[Fact]
	public void Seeker_locks_the_target_in_its_cone_not_a_nearer_one_behind_and_the_missile_flies_at_it()
	{
		Random.InitState(1);   // the missile's draw against its lock-failure chance passes
		var plane = new GameObject("F-86");
		plane.SetActive(false);
		var radar = Radar(plane);
		var missileGo = new GameObject("AIM-9");
		missileGo.transform.parent = plane.transform;
		var missile = missileGo.AddComponent<SimHeatSeekMissile>();
		missile.trailRender = new GameObject("Trail");
		missile.trailRender.transform.parent = missileGo.transform;
		missile.tLooker = new GameObject("Looker").transform;
		missile.tLooker.parent = missileGo.transform;
		missile.engineStartDelay = 0.5f;
		missileGo.AddComponent<BoxCollider>().isTrigger = true;
		var body = missileGo.AddComponent<Rigidbody>();
		body.useGravity = false;
		var tone = Child<SimHeatSeekTone>(missileGo, "Seeker");
		tone.gameObject.AddComponent<AudioSource>();
		tone.radar = radar;
		tone.heatSeekMissiles = missileGo;
		tone.heatSeekMissiles2 = new GameObject[0];
		tone.seekTone = new AudioClip("seek", 1f);
		tone.lockTone = new AudioClip("lock", 1f);
		// The contact ahead is about atan(100 / 1500) ≈ 3.8° off the nose at about 1503 m. The one
		// behind is nearer (400 m) but lies behind the plane.
		var ahead = Contact("Ahead", new Vector3(100, 0, 1500), Vector3.forward);
		Contact("Behind", new Vector3(0, 0, -400), Vector3.forward);
		plane.SetActive(true);

		// Within 1 s the seeker has to lock, hand the same target to the missile and switch its
		// audio to the lock clip.
		Engine.Run(1f);
		Assert.Same(ahead, tone.lockedTarget);
		Assert.Same(ahead, missile.myTarget);
		Assert.Equal("lock", tone.GetComponent<AudioSource>().clip.name);

		missileGo.SendMessage("Fire");
		Engine.Run(0.4f);
		Assert.Equal(0f, body.velocity.magnitude);   // the motor waits for its start delay
		Engine.Run(1f);
		// By 1.4 s after Fire, past the 0.5 s engine start delay, the missile is moving forward.
		Assert.True(body.velocity.z > 5f);
		Assert.Equal(0f, body.velocity.x);   // the seeker steers trackDelay after ignition, not after release
		Engine.Run(0.2f);
		// The sideways velocity turns positive, toward the target at x = 100.
		Assert.True(body.velocity.x > 0f);
		Assert.Empty(Engine.Errors);
	}

	// ---- J19 -------------------------------------------------------------------------------

	[Fact]
	public void Radar_range_display_reads_the_nearest_target_in_its_cone()
	{
		var flak = new GameObject("Flak battery");
		flak.SetActive(false);
		var radar = Radar(flak);
		// With a tag set, the radar's search is also limited to contacts tagged "Aircraft", as
		// Contact tags them.
		radar.targetTag = "Aircraft";
		var display = Child<SimRangeDisplay>(flak, "Range");
		display.radar = radar;
		Contact("Far", new Vector3(0, 0, 2500), Vector3.back);
		var near = Contact("Near", new Vector3(0, 0, 800), Vector3.back);
		Contact("Behind", new Vector3(0, 0, -300), Vector3.back);
		flak.SetActive(true);

		Engine.Run(1f);
		// The contacts at 2500 m and 800 m count; the one 300 m behind does not.
		Assert.Equal(2, radar.targetListCount);
		Assert.Same(near, display.tLockedTarget);
		// The nearer of the two counted contacts, at 800 m.
		Assert.Equal(800f, display.distance, 1);
		Assert.Empty(Engine.Errors);
	}

	// J19: while the fire-control radar holds its lock it illuminates the target, so the locked
	// aircraft's lock tone keeps sounding and its stealthy blip is painted; a lost lock clears the
	// semi-active missile's target.
	[Fact]
	public void Fire_control_lock_keeps_the_target_warned_and_painted_and_a_lost_lock_clears_the_missile()
	{
		PhotonNetwork.offlineMode = true;
		new GameObject("SeaLevel").tag = "SeaLevel";
		var bandit = Contact("Bandit", new Vector3(0, 0, 1500), Vector3.back);
		bandit.gameObject.AddComponent<AudioSource>();
		var rwr = bandit.gameObject.AddComponent<SimRWRReceiver>();
		rwr.aud_LOCK = new AudioClip("lock", 1f);
		var blip = new GameObject("Blip");
		// Layer 20 is expected to stay unchanged while the blip is painted; only its tag changes.
		blip.layer = 20;
		blip.transform.parent = bandit;
		blip.AddComponent<RadarPickup>();
		var site = new GameObject("SAM site");
		var fireRadar = site.AddComponent<FireRadarDisplay>();
		fireRadar.simRadar = Radar(site);
		site.AddComponent<AutoLock>().fireRadar = fireRadar;
		Child<SimRWRTrans>(site, "RWR transmitter");
		var missile = Child<SimHeatSeekMissile>(site, "AIM-7");
		missile.guideMode = SimHeatSeekMissile.GuideMethod.SemiActiveRadar;
		missile.trailRender = new GameObject("Trail");

		Engine.Run(1f);
		// After 1 s the automatic lock has passed the bandit to the semi-active missile as its
		// target.
		Assert.Same(bandit, missile.myTarget);
		// After 8 s more under lock, the bandit's warning audio is still playing.
		Engine.Run(8f);
		Assert.True(bandit.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(20, blip.layer);
		Assert.Equal("RadarPainted", blip.tag);

		bandit.position = new Vector3(0, 0, 9000);   // out of the radar's range
		// 2.5 s out of range is enough for the lock to drop and for the missile's target to be
		// cleared.
		Engine.Run(2.5f);
		Assert.Null(fireRadar.lockedTarget);
		Assert.Null(missile.myTarget);
		Assert.Empty(Engine.Errors);
	}

	// ---- J20 -------------------------------------------------------------------------------

	[Fact]
	public void In_Realistic_the_gyro_gunsight_leads_a_turn()
	{
		// The Realistic mode setting is global; the finally block switches back to Hard mode even
		// if an assert fails.
		GlobalGamePlayInterface.ApplyRealisticMode();
		try
		{
			var plane = new GameObject("P-51");
			plane.SetActive(false);
			var aircraft = plane.AddComponent<SimAircraft>();
			aircraft.enabled = false;   // the flight model's output is set below
			var sight = Child<GyroGunsight>(plane, "Gyro reticle");
			sight.aircraft = aircraft;
			// The sight is computed for a target 300 m away.
			sight.targetDistance = 300f;
			plane.SetActive(true);
			Engine.Step(0.02f);

			aircraft.vFuseAngularLocal = new Vector3(0f, 0.5f, 0f);   // yawing right
			Engine.Run(2f);
			// A right yaw rate of 0.5 must move the reticle more than 0.1 to the left (negative
			// local x) within 2 s.
			Assert.True(sight.transform.localPosition.x < -0.1f);
		}
		finally { GlobalGamePlayInterface.ApplyHardMode(); }
	}
}
