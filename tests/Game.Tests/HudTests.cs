/*
 * Drives cockpit instruments, HUD overlays, the tactical map, camera views, pause, sky lighting
 * and timed cleanup through whole frames, then checks what the player would see. Each test builds
 * only the objects and fields its component reads, sets the static difficulty, profile and
 * graphics values it depends on, and advances time with Engine.Step or Engine.Run before
 * asserting. Touch input is fed by Input.SetTouches and by calling the touch panel's pointer
 * handlers directly, and taps reach their handlers through SendMessage. Objects are often built
 * inactive and switched on after their fields are set, so components wake with those fields
 * already filled. ViewCamera and AssertColor are helpers shared by the view and sky tests.
 */
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
	// J59: the cockpit clock counts game seconds, whatever the frame rate.
	[Fact]
	public void Cockpit_clock_shows_minutes_and_seconds_of_game_time()
	{
		var go = new GameObject("Chronometer");
		var clock = go.AddComponent<Chronometer>();
		clock.textLCD = go.AddComponent<TextMesh>();
		// 90.5 s is 1 min 30.5 s; the expected text keeps whole seconds only, so the half second
		// is dropped. The 0.01 s step gives thousands of frames, so the check holds only if the
		// clock adds game seconds rather than counting frames.
		Engine.Run(90.5f, 0.01f);
		Assert.Equal("01:30", clock.textLCD.text);
	}

	// J59: a reversed fuel needle settles at the negated table angle instead of flipping sign each frame.
	[Fact]
	public void Reversed_fuel_needle_settles_on_the_negated_table_angle()
	{
		var plane = new GameObject("Plane");
		var fuel = plane.AddComponent<SimFuelConsumption>();
		// A disabled component gets no Update, so the fuel stays at 50 for the whole run.
		fuel.enabled = false;
		fuel.currentIntFuel = 50f;                       // 150 L shown with the scale 3
		GlobalDifficulty.fuelConsumptionScale = 3f;
		var needle = new GameObject("Needle");
		var gauge = plane.AddComponent<FUEL_QUAN_VOL>();
		gauge.simFuelConsump = fuel;
		gauge.objIndicator = needle;
		gauge.isReverse = true;
		gauge.dataTable = new float[] { 0f, 20f, 40f };  // 150 L is halfway between 20 and 40
		// Twenty seconds lets the needle settle; the table gives 30 degrees at 150 L, and reversed
		// that is −30.
		Engine.Run(20f);
		// DeltaAngle turns the stored Euler z, which lies in 0 to 360, into −180 to 180, so a
		// needle at 330 reads −30.
		Assert.Equal(-30f, Mathf.DeltaAngle(0f, needle.transform.localEulerAngles.z), 1);
		// One more frame must leave the angle unchanged; a needle that negated itself each frame
		// would now read +30.
		Engine.Step(0.02f);
		Assert.Equal(-30f, Mathf.DeltaAngle(0f, needle.transform.localEulerAngles.z), 1);
	}

	// J59: the GPS shows track, distance and bearing to the turn point, and moves on to the next
	// one when the aircraft reaches it.
	[Fact]
	public void Gps_moves_to_the_next_turn_point_when_the_aircraft_reaches_one()
	{
		// The home point is found by its tag; turn point 0 is left null in the array.
		var home = new GameObject("HOME") { tag = "wpHome" };
		var tp1 = new GameObject("TP1");
		// 18520 m north is 10 nautical miles of 1852 m.
		tp1.transform.position = new Vector3(0f, 0f, 18520f);
		var plane = new GameObject("Plane");
		plane.transform.position = new Vector3(0f, 1200f, 0f);   // over home, at height
		var body = plane.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(0f, 0f, 100f);
		var aircraft = plane.AddComponent<SimAircraft>();
		aircraft.enabled = false;
		aircraft.myRigid = body;
		var gps = plane.AddComponent<GPSsimple>();
		gps.aircraft = aircraft;
		gps.turnPoints = new Transform[] { null, tp1.transform };
		gps.textTrack = new GameObject().AddComponent<TextMesh>();
		gps.textTP = new GameObject().AddComponent<TextMesh>();
		gps.textDist = new GameObject().AddComponent<TextMesh>();
		gps.textBrg = new GameObject().AddComponent<TextMesh>();
		Engine.Run(1f);          // at home: passed on to TP1
		Engine.Run(1f);
		Assert.Equal("TP1", gps.textTP.text);
		// Flying at 100 m/s straight at TP1 shortens the 10 nautical miles, so the distance reads
		// just under ten, padded to four characters with a leading space; track and bearing both
		// point due north, 000.
		Assert.Equal("000", gps.textTrack.text);
		Assert.Equal("000", gps.textBrg.text);
		Assert.Equal(" 9.9", gps.textDist.text);
	}

	// J59 rules: past 1.25 x the pilot's max G the view blacks out slowly and the HUD hides past
	// 0.7; the G-tolerance gain is added once per entry above the limit.
	[Fact]
	public void High_g_blacks_out_hides_the_hud_and_adds_the_g_gain_once_per_entry()
	{
		// Blackout is on, and the limit is 1.25 × 4 = 5 G.
		GlobalNetwork.isNoBlackOut = false;
		GlobalPilotProfile.profileMaxG = 4f;
		GlobalPilotProfile.gGainFactor = 0.01f;
		GlobalGameSession.gGain = 0f;
		new GameObject("MainCam") { tag = "MainCamera" }.AddComponent<Camera>();
		var player = new GameObject("Player") { tag = "Player" };
		// The player is inactive while the Gmeter is added, so its tweight is set before the
		// component wakes; the overlay root below is built the same way.
		player.SetActive(false);
		var weight = new GameObject("Weight");
		weight.transform.SetParent(player.transform, false);
		weight.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<Gmeter>().tweight = weight.transform;
		player.SetActive(true);
		var root = new GameObject("BlackOut");
		root.SetActive(false);
		var overlay = new GameObject("Overlay");
		overlay.transform.SetParent(root.transform, false);
		overlay.AddComponent<AudioSource>();
		var blackOut = overlay.AddComponent<BlackOutRedOutController>();
		blackOut.renderer1 = overlay.AddComponent<MeshRenderer>();
		blackOut.renderer1.sharedMaterial = new Material((Shader)null);
		blackOut.renderer3 = new GameObject("Inner").AddComponent<MeshRenderer>();
		blackOut.renderer3.sharedMaterial = new Material((Shader)null);
		root.SetActive(true);

		weight.transform.localPosition = new Vector3(0f, -6f, 0f);     // 6 G, shown as the meter's 5 G
		// Six seconds above the limit is not yet enough to hide the HUD, since the blackout builds
		// slowly.
		Engine.Run(6f);
		Assert.True(BlackOutRedOutController.showHUD);
		Engine.Run(10f);
		Assert.False(BlackOutRedOutController.showHUD);
		// One entry above the limit has added gGainFactor once: 0 + 0.01.
		Assert.Equal(0.01f, GlobalGameSession.gGain, 4);
		// Back at 1 G the view clears and the HUD returns, which ends the entry.
		weight.transform.localPosition = new Vector3(0f, -1f, 0f);
		Engine.Run(10f);
		Assert.True(BlackOutRedOutController.showHUD);
		weight.transform.localPosition = new Vector3(0f, -6f, 0f);
		Engine.Run(10f);
		// A second entry adds the gain again, 0.01 + 0.01 = 0.02; staying above the limit for the
		// 16 s of the first entry added it only once.
		Assert.Equal(0.02f, GlobalGameSession.gGain, 4);
	}

	// J60 rules: status lines stack newest first without repeating the last one, and hide 5 s
	// after the latest.
	[Fact]
	public void Status_lines_stack_newest_first_and_hide_five_seconds_after_the_last()
	{
		var go = new GameObject("StatText");
		var stats = go.AddComponent<StatTextManager>();
		stats.textStatText = go.AddComponent<UnityEngine.UI.Text>();
		stats.aud = go.AddComponent<AudioSource>();
		// One frame first lets the manager start before any line is added.
		Engine.Step(0.02f);
		stats.AddText("AutoPilot ON");
		Engine.Run(3f);
		stats.AddText("Gas tank on fire");
		// The same line twice in a row is kept once.
		stats.AddText("Gas tank on fire");
		// The newest line is on top and each line ends with a newline.
		Assert.Equal("Gas tank on fire\nAutoPilot ON\n", stats.textStatText.text);
		// The last line came at about 3.02 s; at about 7.02 s, 4 s on, the text still shows.
		Engine.Run(4f);
		Assert.True(stats.textStatText.enabled);
		// At about 8.12 s, 5.1 s after the last line, it is hidden.
		Engine.Run(1.1f);
		Assert.False(stats.textStatText.enabled);
	}

	// J60: below the stall speed the stall warning shows (Easy), and hides again when flying fast.
	[Fact]
	public void Stall_warning_shows_below_stall_speed_and_hides_above_it()
	{
		GlobalGamePlayInterface.ApplyEasyMode();
		var hud = new GameObject("HUD");
		var warning = hud.AddComponent<TextStallController>();
		warning.GO_textStall = new GameObject("textStall");
		var plane = new GameObject("Plane") { tag = "Player" };
		var body = plane.AddComponent<Rigidbody>();
		body.useGravity = false;
		var aircraft = plane.AddComponent<SimAircraft>();
		aircraft.myRigid = body;
		plane.AddComponent<SimAtmosphere>().aircraft = aircraft;
		// 40 m/s is below the stall speed the test relies on, and 150 m/s later is above it.
		body.velocity = new Vector3(0f, 0f, 40f);
		Engine.Run(0.1f);
		Assert.True(warning.GO_textStall.activeSelf);
		body.velocity = new Vector3(0f, 0f, 150f);
		// Two frames are given for the new speed to clear the warning.
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.False(warning.GO_textStall.activeSelf);
	}

	// J61: opening the map centres it on the player, zooms by vehicle type and shows blips by side;
	// a one-finger drag pans it and a pinch zooms it.
	[Fact]
	public void Tactical_map_centres_on_the_player_shows_blips_by_side_and_pans_and_zooms()
	{
		GlobalGamePlayInterface.ApplyHardMode();
		// With this type the map opens at orthographic size 10000, as asserted below.
		Global.PlayerAircraftType = "land_fighter";
		Global.playerSide = 1;
		var player = new GameObject("Player") { tag = "Player" };
		player.transform.position = new Vector3(3000f, 800f, -2000f);
		// Only these two objects are tagged Aircraft; with side 1, layer 13 gets the blue blip and
		// layer 15 the red one.
		var friend = new GameObject("Friend") { tag = "Aircraft", layer = 13 };
		friend.AddComponent<OwnerInfo>();
		var enemy = new GameObject("Enemy") { tag = "Aircraft", layer = 15 };
		enemy.AddComponent<OwnerInfo>();

		var root = new GameObject("Map");
		root.transform.position = new Vector3(0f, 20000f, 0f);
		var camGo = new GameObject("MapCamera");
		camGo.transform.SetParent(root.transform, false);
		var cam = camGo.AddComponent<Camera>();
		cam.orthographic = true;
		var ui = new GameObject("MapUI");
		ui.SetActive(false);
		ui.transform.SetParent(root.transform, false);
		var mapUI = ui.AddComponent<MapUIController>();
		mapUI.mapCamera = cam;
		mapUI.translateCamera = camGo.AddComponent<TranslateCamera>();
		mapUI.tMapTextGroup = new GameObject("Texts").transform;
		mapUI.tMapTextGroup.SetParent(ui.transform, false);
		mapUI.playerIcon = new GameObject("PlayerIcon");
		mapUI.mainTargetIcon = new GameObject("TargetIcon");
		mapUI.mapText_prefab = Engine.Prefab(new GameObject("Text"));
		mapUI.mapText_prefab.AddComponent<TextMesh>();
		mapUI.mapBlip_BLACK_Icon_prefab = Engine.Prefab(new GameObject("Black"));
		mapUI.mapBlip_BLUE_Icon_prefab = Engine.Prefab(new GameObject("Blue"));
		mapUI.mapBlip_RED_Icon_prefab = Engine.Prefab(new GameObject("Red"));
		var map = root.AddComponent<MapCameraController>();
		map.myCamera = cam;
		map.pinchZoom = camGo.AddComponent<PinchZoom>();
		map.translateCamera = mapUI.translateCamera;
		map.mapUIController = mapUI;
		map.sunLight = new GameObject("Sun").AddComponent<Light>();
		map.moonLight = new GameObject("Moon").AddComponent<Light>();
		map.myLight = root.AddComponent<Light>();
		Engine.Step(0.02f);
		// Until EnableMap the map camera object is off.
		Assert.False(camGo.activeSelf);

		map.EnableMap();
		Engine.Run(0.1f);
		Assert.True(cam.enabled);
		Assert.Equal(10000f, cam.orthographicSize);
		// The camera moves over the player's x and z and keeps the map root's height of 20000.
		Assert.Equal(new Vector3(3000f, 20000f, -2000f), camGo.transform.position);
		var blips = new System.Collections.Generic.List<string>();
		foreach (Transform t in mapUI.tMapTextGroup) blips.Add(t.name);
		blips.Sort();
		// Blips are named after their prefab clones and sorted, so the order of creation does not
		// matter.
		Assert.Equal(new[] { "Blue(Clone)", "Red(Clone)" }, blips);

		// 54 px up is a twentieth of a 1080 px screen; the view spans 2 × 10000 m, so the camera
		// moves 1000 m, from −2000 to −3000, opposite to the drag.
		Input.SetTouches(new Touch { position = new Vector2(500f, 600f), deltaPosition = new Vector2(0f, 54f) });
		Engine.Step(0.02f);
		Assert.Equal(-3000f, camGo.transform.position.z, 1);   // a twentieth of the screen: a tenth of 20000 m
		// The fingers were 100 px apart last frame (450 and 550) and are 200 px apart now, so the
		// spread doubles and the size halves from 10000 to 5000.
		Input.SetTouches(new Touch { position = new Vector2(400f, 500f), deltaPosition = new Vector2(-50f, 0f) },
			new Touch { position = new Vector2(600f, 500f), deltaPosition = new Vector2(50f, 0f) });
		Engine.Step(0.02f);
		Input.SetTouches();
		Assert.Equal(5000f, cam.orthographicSize, 1);
	}

	// J62: a pinch on the touch panel zooms the cockpit camera; the view button goes to the chase
	// view with the zoom reset, then to the cinematic fly-by ahead of the aircraft, then back.
	[Fact]
	public void View_button_cycles_cockpit_chase_and_cinematic_views_and_resets_the_pinch_zoom()
	{
		// With these values the reset field of view is 60 degrees, as asserted below.
		GlobalGraphics.fieldOfView = 0.6f;
		CameraZoomController.minFOV = 20f;
		CameraZoomController.maxFOV = 90f;
		var player = new GameObject("Player") { tag = "Player" };
		var body = player.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(0f, 0f, 100f);
		var panel = new GameObject("TouchPanel").AddComponent<UITestPointerOver>();
		new GameObject("ZoomPanTouch").AddComponent<CameraZoomPanTouchController>().pointOver = panel;

		var cockpitMount = new GameObject("CockpitMount").AddComponent<CameraMountZoomPan>();
		var cockpit = ViewCamera("CockpitCam", cockpitMount.transform);
		var chase = ViewCamera("ChaseCam", null);
		var cineRoot = new GameObject("Cine");
		var view = cineRoot.AddComponent<ViewModeController>();
		view.camZoomPan = cineRoot.AddComponent<CameraMountZoomPan>();
		view.smoothFollow = cineRoot.AddComponent<SmoothFollowCS>();
		view.smoothFollow.target = player.transform;
		var cine = ViewCamera("CineCam", cineRoot.transform);
		view.tCamera = cine.transform;
		var manager = new GameObject("CamManager").AddComponent<CameraManager>();
		manager.shadowDistance_simple = manager.shadowDistance_good = manager.shadowDistance_beautiful = manager.shadowDistance_fantastic = new[] { 50, 200, 500 };
		manager.cameraControllers = new[] { cockpit.GetComponent<CameraController>(), chase.GetComponent<CameraController>() };
		manager.cineviewController = cine.GetComponent<CameraController>();
		Engine.Step(0.02f);
		Assert.True(cockpit.enabled && !chase.enabled && !cine.enabled);

		var down = new UnityEngine.EventSystems.PointerEventData(null);
		// Two pointer downs mark two fingers on the touch panel, so the pinch reaches the cockpit
		// zoom.
		panel.OnPointerDown(down);
		panel.OnPointerDown(down);
		// Each frame the fingers spread 100 px further, from 300 px apart up to 700, zooming in to
		// a narrower field of view.
		for (int i = 0; i < 5; i++) {
			Input.SetTouches(new Touch { position = new Vector2(800f - 50f * i, 500f), deltaPosition = new Vector2(-50f, 0f) },
				new Touch { position = new Vector2(1100f + 50f * i, 500f), deltaPosition = new Vector2(50f, 0f) });
			Engine.Step(0.02f);
		}
		Input.SetTouches();
		panel.OnPointerUp(down);
		panel.OnPointerUp(down);
		Engine.Step(0.02f);
		Assert.InRange(cockpit.fieldOfView, 20f, 50f);

		// SendMessage calls TouchTap on the manager at once; the views switch on the next frame.
		manager.SendMessage("TouchTap", "tapView");
		Engine.Step(0.02f);
		Assert.True(!cockpit.enabled && chase.enabled && !cine.enabled);
		// Leaving the cockpit resets both cameras' zoom to 60 degrees.
		Assert.Equal(60f, chase.fieldOfView, 3);
		Assert.Equal(60f, cockpit.fieldOfView, 3);

		manager.SendMessage("TouchTap", "tapView");
		// The fly-by point is placed during the tap, before any frame: 100 m/s × 5 s = 500 m ahead
		// along z.
		Assert.Equal(player.transform.position.z + 500f, cineRoot.transform.position.z, 1);   // 5 s ahead
		Engine.Step(0.02f);
		Assert.True(!cockpit.enabled && !chase.enabled && cine.enabled);

		// A third tap wraps back to the cockpit.
		manager.SendMessage("TouchTap", "tapView");
		Engine.Step(0.02f);
		Assert.True(cockpit.enabled && !chase.enabled && !cine.enabled);
	}

	// J62 rules: after a pinch, a one-finger drag pans the head only once the pan lock is released
	// 0.25 s after the last finger lifts; a double tap resets the pan.
	[Fact]
	public void Touch_pan_waits_for_the_pinch_lock_and_a_double_tap_resets_the_pan()
	{
		var player = new GameObject("Player") { tag = "Player" };
		var panel = new GameObject("TouchPanel").AddComponent<UITestPointerOver>();
		var touch = new GameObject("ZoomPanTouch").AddComponent<CameraZoomPanTouchController>();
		touch.pointOver = panel;
		var mount = new GameObject("CockpitMount").AddComponent<CameraMountZoomPan>();
		mount.transform.SetParent(player.transform, false);
		touch.cameraMountController = player;
		// A first frame lets the touch controller start before any pointer event.
		Engine.Step(0.02f);
		var e = new UnityEngine.EventSystems.PointerEventData(null);
		Touch a = new Touch { position = new Vector2(800f, 500f) }, b = new Touch { position = new Vector2(1100f, 500f) };
		// Two downs and one up leave one pointer down, so the following one-finger drag comes
		// while a finger from the pinch is still held.
		panel.OnPointerDown(e);
		panel.OnPointerDown(e);
		Input.SetTouches(a, b);
		Engine.Step(0.02f);
		panel.OnPointerUp(e);
		Input.SetTouches(new Touch { position = new Vector2(800f, 500f), deltaPosition = new Vector2(96f, 0f) });
		Engine.Step(0.02f);
		Assert.Equal(Vector3.zero, touch.AdjDelta);                      // one finger still down from the pinch: locked
		panel.OnPointerUp(e);
		Input.SetTouches();
		// 0.3 s with no finger down passes the 0.25 s release.
		Engine.Run(0.3f);
		panel.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(800f, 500f) });
		Input.SetTouches(new Touch { position = new Vector2(800f, 500f), deltaPosition = new Vector2(96f, 0f) });
		Engine.Step(0.02f);
		Assert.Equal(20f, touch.AdjDelta.x, 3);                         // 2 x 200 x 96 / 1920
		// The drag has turned the mount's y.
		Assert.NotEqual(0f, mount.y);
		panel.OnPointerUp(e);
		Input.SetTouches();
		Engine.Run(0.3f);
		// A first tap does not reset the pan; a second down one frame later completes the double
		// tap and sets y back to 0.
		panel.OnPointerDown(e);
		panel.OnPointerUp(e);
		Assert.NotEqual(0f, mount.y);
		Engine.Step(0.02f);
		panel.OnPointerDown(e);
		Assert.Equal(0f, mount.y);
	}

	// J63: the pause button mutes the aircraft's pause-aware sounds and resuming brings them back.
	[Fact]
	public void Pausing_the_flight_mutes_the_aircraft_sounds_until_resumed()
	{
		var player = new GameObject("Player") { tag = "Player" };
		var engine = new GameObject("EngineSound");
		engine.transform.SetParent(player.transform, false);
		var sound = engine.AddComponent<AudioSource>();
		engine.AddComponent<AudioWillPause>();
		var pause = new GameObject("PauseUI").AddComponent<PausePanelScript>();
		// The pause-aware sound sits under the Player object; one frame lets its component start
		// before pausing.
		Engine.Step(0.02f);
		// SendMessage runs the tap at once, so the mute shows without a frame; a second tap
		// toggles it back.
		pause.SendMessage("TouchTap", "tapPause");
		Assert.True(sound.mute);
		pause.SendMessage("TouchTap", "tapPause");
		Assert.False(sound.mute);
	}

	// J64: in Easy the clock stands at noon; the map's sky texture and its noon fog, ambient and
	// sun colours reach the scene, then the colour controller is switched off after a minute.
	[Fact]
	public void Noon_clock_gives_the_maps_noon_fog_ambient_and_sun_colours()
	{
		GlobalGamePlayInterface.ApplyEasyMode();
		GlobalDifficulty.startHour = -1f;
		var env = new GameObject("Env").AddComponent<EnvColorController>();
		env.fogColorController = new GameObject("Fog").AddComponent<GenericDayNightColorController>();
		env.ambientColorController = new GameObject("Ambient").AddComponent<GenericDayNightColorController>();
		env.sunColorController = new GameObject("SunColor").AddComponent<GenericDayNightColorController>();
		// The three colour controllers sit under the env object, so switching it off also switches
		// them off.
		env.fogColorController.transform.parent = env.ambientColorController.transform.parent = env.sunColorController.transform.parent = env.transform;
		env.sky = new GameObject("Sky");
		env.sky.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		var sun = new GameObject("Sun");
		env.sunLight = sun.AddComponent<Light>();
		var sunColor = sun.AddComponent<SunColorController>();
		sunColor.sunLight = env.sunLight;
		sunColor.sunGlowMaterial = new Material((Shader)null);
		sunColor.colorController = env.sunColorController;
		sun.AddComponent<SunMoonController>().environmentColorController = env;
		// The map's sky loader supplies the texture, the noon colours and the sun intensity that
		// the scene is checked against.
		var map = new GameObject("MapSky").AddComponent<SkyTextureLoader>();
		map.skyTexture = new Texture2D(4, 4);
		map.fogColor_Noon = new Color(0.7f, 0.8f, 0.9f);
		map.ambientColor_Noon = new Color(0.4f, 0.4f, 0.5f);
		map.sunColor_Noon = new Color(1f, 0.95f, 0.8f);
		map.SunIntensity = 2f;
		// 61 s at 0.05 s steps passes the one-minute mark at which the controller is switched off.
		Engine.Run(61f, 0.05f);
		AssertColor(map.fogColor_Noon, RenderSettings.fogColor);
		AssertColor(map.ambientColor_Noon, RenderSettings.ambientLight);
		AssertColor(map.sunColor_Noon, env.sunLight.color);
		Assert.Equal(2f, env.sunLight.intensity, 2);
		// Same instance: the sky texture itself is set as the material's main texture.
		Assert.Same(map.skyTexture, env.sky.GetComponent<Renderer>().material.GetTexture("_MainTex"));
		Assert.False(env.gameObject.activeSelf);
	}

	/// <summary>
	/// Compares only red, green and blue within 0.02 each, ignoring alpha, and prints both colours
	/// on failure.
	/// </summary>
	private static void AssertColor(Color expected, Color actual)
	{
		Assert.True(Mathf.Abs(expected.r - actual.r) < 0.02f && Mathf.Abs(expected.g - actual.g) < 0.02f && Mathf.Abs(expected.b - actual.b) < 0.02f, expected + " != " + actual);
	}

	// J65: a wreck given its time by ApplyTime goes away then, leaving its smoke behind, and the
	// debris group it was in goes away once it is empty.
	[Fact]
	public void Timed_destroy_leaves_detached_children_and_an_emptied_group_goes_away()
	{
		var group = new GameObject("Debris");
		group.AddComponent<AutoDestroyWhenEmpty>();
		var wreck = new GameObject("Wreck");
		wreck.transform.SetParent(group.transform, false);
		var timer = wreck.AddComponent<TimedDestroy>();
		timer.detachChildren = true;
		var smoke = new GameObject("Smoke");
		smoke.transform.SetParent(wreck.transform, false);
		// ApplyTime sets the 2 s lifetime counted from now.
		timer.ApplyTime(2f);
		// At 1.9 s the wreck is still there; after 0.2 s more, at 2.1 s, it is gone.
		Engine.Run(1.9f);
		// Unity's overloaded == reports a destroyed object as null, so these checks see
		// destruction.
		Assert.True(wreck != null);
		Engine.Run(0.2f);
		Assert.True(wreck == null);
		// detachChildren left the smoke alive and moved it to the scene root.
		Assert.True(smoke != null && smoke.transform.parent == null);
		Assert.True(group != null);
		// The group outlives the wreck briefly and is gone within 3 s of being emptied.
		Engine.Run(3f);
		Assert.True(group == null);
	}

	/// <summary>
	/// A view camera with its listener, controller and zoom controller; a null parent leaves it at
	/// the scene root.
	/// </summary>
	private static Camera ViewCamera(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		var cam = go.AddComponent<Camera>();
		go.AddComponent<AudioListener>();
		go.AddComponent<CameraController>();
		go.AddComponent<CameraZoomController>();
		return cam;
	}
}
