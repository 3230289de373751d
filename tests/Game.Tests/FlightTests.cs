using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs J05-J14: fly, touch controls, autopilot, systems, fuel, helicopter, carrier, winch, sling load, vehicles.
public class FlightTests : GameTest, System.IDisposable
{
	// The game's statics these tests (and the aircraft they fly) change go back to their defaults.
	public void Dispose()
	{
		NeutralControls();
		GlobalGraphics.simplifyGraphic = 0;
		Global.onlineMode = Global.OnlineMode.Offline;
		GlobalDifficulty.fuelConsumptionScale = 3f;
		GlobalDifficulty.fuelLoad = 1f;
		GlobalInput.heliStabConstant = 1f;
	}

	static void NeutralControls()
	{
		AdvancedTouchControlController.aileronControl = AdvancedTouchControlController.elevatorControl = 0f;
		AdvancedTouchControlController.rudderControl = AdvancedTouchControlController.throttleControl = 0f;
		AdvancedTouchControlController.aileronCalibrate = AdvancedTouchControlController.elevatorCalibrate = 0f;
		AdvancedTouchControlController.aileronTrimControl = AdvancedTouchControlController.elevatorTrimControl = 0f;
		AdvancedTouchControlController.rudderTrimControl = 0f;
		AdvancedTouchControlController.useAccleroZ = false;
		AdvancedTouchControlController.vehicle_joyStick = Vector2.zero;
		GlobalInput.easyFlightModel = false;
		GlobalInput.jetEngineStartTimeFactor = 0.1f;
		GlobalInput.inputRudSense = GlobalInput.inputEleSense = GlobalInput.inputAilSense = 1f;
	}

	// The flight HUD canvas with its touch controls, as the scene holds it; the controls' statics start neutral.
	static AdvancedTouchControlController Controls()
	{
		NeutralControls();
		GlobalGraphics.simplifyGraphic = 1;
		GlobalNetwork.isUnlimitedFuel = false;
		Global.onlineMode = Global.OnlineMode.Survival;   // not offline: no autopilot engages by itself
		PhotonNetwork.offlineMode = true;
		new GameObject("FlightEnvironment").tag = "FlightEnvironment";
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";

		var canvas = new GameObject("Gui_Canvas_B_AdvTouchControl");
		var c = canvas.AddComponent<AdvancedTouchControlController>();
		c.sldThrottle = Child<Slider>(canvas, "Throttle");
		c.sldRudder = Child<Slider>(canvas, "Rudder");
		c.sldRudder.minValue = -1f;
		c.vehicle_joystickController = Child<JoystickController>(canvas, "Joystick");
		c.textTHRPercent = Child<Text>(canvas, "THR");
		c.textSPEED = Child<Text>(canvas, "SPEED");
		c.textSPEEDUnit = Child<Text>(canvas, "SPEEDUnit");
		c.textFuelPercent = Child<Text>(canvas, "Fuel");
		c.textFLAPS = Child<Text>(canvas, "FLAPS");
		c.buttonGear = Child<Button>(canvas, "Gear");
		c.buttonHook = Child<Button>(canvas, "Hook");
		c.buttonAuto = Child<Button>(canvas, "Auto");
		foreach (var b in new[] { c.buttonGear, c.buttonHook, c.buttonAuto }) b.gameObject.AddComponent<Image>();
		c.statsTextManager = Child<StatTextManager>(canvas, "Stats");
		c.statsTextManager.textStatText = Child<Text>(canvas, "StatsText");
		c.statsTextManager.aud = c.statsTextManager.gameObject.AddComponent<AudioSource>();
		return c;
	}

	// The player's vehicle body: a rigidbody of that mass with a box collider, at that position.
	static Rigidbody Body(string name, Vector3 position, float mass, Vector3 size)
	{
		var root = new GameObject(name);
		root.tag = "Player";
		root.transform.position = position;
		var rb = root.AddComponent<Rigidbody>();
		rb.mass = mass;
		root.AddComponent<BoxCollider>().size = size;
		return rb;
	}

	static GameObject Node(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static SimAirfoil Airfoil(GameObject parent, SimAircraft aircraft, string name, Vector3 pos, float area, float roll = 0f)
	{
		var f = Child<SimAirfoil>(parent, name);
		f.transform.localPosition = pos;
		f.transform.localEulerAngles = new Vector3(0f, 0f, roll);
		f.aircraft = aircraft;
		f.atmosphere = aircraft.GetComponent<SimAtmosphere>();
		f.wingArea = area;
		return f;
	}

	// A 5 t jet as its prefab holds it: body, wings (NACA 2412), tail and fin (plate), a turbine with jet thrust,
	// the pilot's controls. Flying level at the given speed and height above a sea-level marker.
	static SimAircraft Jet(float height, float speed)
	{
		new GameObject("SeaLevel").tag = "SeaLevel";
		var rb = Body("Jet", new Vector3(0f, height, 0f), 5000f, new Vector3(10f, 2f, 12f));
		var root = rb.gameObject;
		rb.velocity = new Vector3(0f, 0f, speed);
		var aircraft = root.AddComponent<SimAircraft>();
		aircraft.myRigid = rb;
		aircraft.bodyDragCo = 0.01f;
		root.AddComponent<SimAtmosphere>().aircraft = aircraft;
		var control = root.AddComponent<SimAircraftControl>();
		control.pitchGain = 3f;

		var wings = Node(root, "Wings");
		wings.AddComponent<SimNACA_2412>();
		control.ailLeft = Airfoil(wings, aircraft, "WingL", new Vector3(-3f, 0f, 0f), 19f);
		control.ailRight = Airfoil(wings, aircraft, "WingR", new Vector3(3f, 0f, 0f), 19f);
		var tail = Node(root, "Tail");
		tail.AddComponent<SimNACA_plate>().extAirfoils = new SimAirfoil[0];
		control.eleLeft = Airfoil(tail, aircraft, "ElevatorL", new Vector3(-1.5f, 0f, -6f), 3f);
		control.eleRight = Airfoil(tail, aircraft, "ElevatorR", new Vector3(1.5f, 0f, -6f), 3f);
		control.rudder = Airfoil(tail, aircraft, "Fin", new Vector3(0f, 1.5f, -6f), 3f, 90f);

		var engine = Child<SimTurbineEngine>(root, "Engine");
		engine.transform.localPosition = new Vector3(0f, 0f, -5f);
		engine.aircraftControl = control;
		engine.useThrottle = true;
		engine.engineON = true;
		engine.engineRPM = 1000f;
		var thrust = engine.gameObject.AddComponent<SimJetThrust>();
		thrust.atmosphere = aircraft.GetComponent<SimAtmosphere>();
		thrust.turbineEngine = engine;
		thrust.aircraft = aircraft;
		thrust.RPM_Thurst_Ratio = 3f;

		// The relay of the aircraft's events (offline it only passes MaxPowerON to the flight environment).
		root.AddComponent<StateSyncNET>();
		return aircraft;
	}

	static void NoErrors()
	{
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	static void Tilt(float x, float y)
	{
		Input.acceleration = new Vector3(x, y, 0f);
	}

	static float Lift(SimAircraft jet)
	{
		var c = jet.GetComponent<SimAircraftControl>();
		return c.ailLeft.lift + c.ailRight.lift;
	}



	// J05: tilting the device back pulls the stick; the elevators and wings compute more lift and the jet pitches up.
	[Fact]
	public void Pulling_the_stick_at_speed_pitches_up_with_more_lift()
	{
		var controls = Controls();
		var jet = Jet(1000f, 100f);
		controls.sldThrottle.value = 0.6f;
		Engine.Run(1f);
		float pitch = jet.pitchAngle, lift = Lift(jet);

		Tilt(0f, -0.5f);
		Engine.Run(1.5f);

		Assert.Equal(-0.6f, jet.GetComponent<SimAircraftControl>().inputEle, 3);
		Assert.True(jet.pitchAngle > pitch + 5f, "pitch " + pitch + " -> " + jet.pitchAngle);
		Assert.True(Lift(jet) > lift * 1.5f, "lift " + lift + " -> " + Lift(jet));
		Assert.True(jet.myRigid.velocity.y > 5f);
		NoErrors();
	}

	// J05: the throttle spools the turbine and raises thrust; full throttle lights the afterburner, less puts it out.
	[Fact]
	public void Thrust_rises_with_throttle_and_full_throttle_lights_the_afterburner()
	{
		var controls = Controls();
		var jet = Jet(1000f, 100f);
		var engine = jet.GetComponentInChildren<SimTurbineEngine>();
		var thrust = jet.GetComponentInChildren<SimJetThrust>();
		controls.sldThrottle.value = 0.3f;
		Engine.Run(10f);
		float low = thrust.thrustForce;
		Assert.False(engine.afterBurner);

		controls.sldThrottle.value = 1f;
		Engine.Run(10f);
		Assert.True(engine.afterBurner);
		Assert.True(thrust.thrustForce > low + thrust.AfterBurnerThrust, low + " -> " + thrust.thrustForce);
		Assert.Equal("100%", controls.textTHRPercent.text);

		controls.sldThrottle.value = 0.8f;
		Engine.Run(0.1f);
		Assert.False(engine.afterBurner);
		NoErrors();
	}

	// J05: the altitude drag factor scales the body drag.
	[Fact]
	public void Body_drag_follows_the_altitude_drag_factor()
	{
		Controls();
		var jet = Jet(8000f, 150f);
		var perf = jet.gameObject.AddComponent<SimAircraftDragPerformance>();
		perf.simAircraft = jet;
		perf.curveDragAltitude = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0.5f));
		Engine.Run(3f);
		Assert.InRange(jet.dragAltitudeFactor, 0.5f, 0.6f);
		float density = jet.GetComponent<SimAtmosphere>().density;
		Assert.Equal(jet.bodyDragCo * density * jet.dragAltitudeFactor, jet.myRigid.drag, 3);
	}

	// J06: tilting the device right rolls right; the flap buttons step the flaps.
	[Fact]
	public void Tilt_rolls_and_the_flap_buttons_set_the_flaps()
	{
		var controls = Controls();
		var jet = Jet(1000f, 100f);
		var control = jet.GetComponent<SimAircraftControl>();
		control.flaps = new[] { control.ailLeft, control.ailRight };
		controls.sldThrottle.value = 0.6f;
		Tilt(0.3f, 0f);
		Engine.Run(1f);
		Assert.True(jet.bankAngle < -10f, "bank " + jet.bankAngle);

		controls.TapFlapDn();
		controls.TapFlapDn();
		Assert.Equal(control.flapSettings[2], control.ailLeft.flap_constant);
		Assert.Equal("FLAPS 2", controls.textFLAPS.text);
		controls.TapFlapUp();
		Assert.Equal(control.flapSettings[1], control.ailRight.flap_constant);
		NoErrors();
	}

	static void Touch(Vector2 at, TouchPhase phase)
	{
		Input.SetTouches(new Touch { fingerId = 0, position = at, phase = phase });
		Engine.Step(0.02f);
	}

	// J06: a finger tapping a touch button (the touch input finds the receiver under it) sends the tap to the
	// button's target; here the pause button, which freezes the player's aircraft.
	[Fact]
	public void A_screen_tap_on_the_pause_button_pauses_the_flight()
	{
		var controls = Controls();
		var jet = Jet(1000f, 100f);
		var ui = new GameObject("UICamera");
		ui.AddComponent<Camera>();
		ui.AddComponent<TouchInput>();
		var pause = new GameObject("InFlightPanel").AddComponent<PausePanelScript>();
		var button = new GameObject("tapPause").AddComponent<TouchReceiver>();
		button.transform.position = new Vector3(0f, 0f, 10f);
		button.gameObject.AddComponent<BoxCollider>();
		button.allowTap = true;
		button.touchEventTarget = pause.gameObject;
		Engine.Run(0.5f);

		var center = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Touch(center, TouchPhase.Began);
		Touch(center, TouchPhase.Stationary);
		Touch(center, TouchPhase.Stationary);
		Touch(center, TouchPhase.Ended);
		Input.SetTouches();
		Assert.True(pause.isPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(RigidbodyConstraints.FreezeAll, jet.myRigid.constraints);

		pause.ResumeGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.InRange(jet.myRigid.velocity.magnitude, 95f, 100f);
		NoErrors();
	}

	// J06: the rudder slider is scaled by the rudder sensitivity once, not again every frame.
	[Fact]
	public void Rudder_sensitivity_scales_the_slider_without_feeding_back()
	{
		var controls = Controls();
		GlobalInput.inputRudSense = 2f;
		controls.sldRudder.value = 0.25f;
		Engine.Run(5f);
		Assert.Equal(0.5f, AdvancedTouchControlController.rudderControl, 3);
		GlobalInput.inputRudSense = -1f;
		Engine.Run(5f);
		Assert.Equal(-0.25f, AdvancedTouchControlController.rudderControl, 3);
	}

	// J07: offline, the autopilot engages half a second after spawn and holds the altitude and speed it found
	// (the stick through the elevators, the throttle by the player's lever), where the jet alone wanders
	// ±100 m through its phugoid.
	[Fact]
	public void Autopilot_holds_the_set_altitude_and_speed()
	{
		var controls = Controls();
		Global.onlineMode = Global.OnlineMode.Offline;
		var jet = Jet(1000f, 100f);
		var ap = Child<SimPlaneAutoPilot>(jet.gameObject, "AutoPilot");
		ap.simAircraft = jet;
		ap.simAircraftControl = jet.GetComponent<SimAircraftControl>();
		controls.sldThrottle.value = 0.5f;
		Engine.Run(1f);
		Assert.True(ap.activate_auto_pilot);
		Assert.Equal(1000f, ap.setASL, 0);
		float worstAlt = 0f, worstSpeed = 0f;
		for (int i = 0; i < 120; i++)
		{
			Engine.Run(0.5f);
			worstAlt = Mathf.Max(worstAlt, Mathf.Abs(jet.altitude - ap.setASL));
			worstSpeed = Mathf.Max(worstSpeed, Mathf.Abs(jet.fwdAirspeed - ap.setAirSpeed));
		}
		Assert.True(worstAlt < 3f, "altitude off by " + worstAlt);
		Assert.True(worstSpeed < 5f, "speed off by " + worstSpeed);
		NoErrors();
	}

	// The jet's landing gear as the prefab holds it: the gear system with its animation mixer, three wheels.
	static SimLandingGear Gear(SimAircraft jet)
	{
		var mixer = jet.gameObject.AddComponent<AnimationMixer>();
		mixer.aircraft = jet;
		mixer.aircraftControl = jet.GetComponent<SimAircraftControl>();
		var gear = jet.gameObject.AddComponent<SimLandingGear>();
		gear.animationMixer = mixer;
		var wheels = new[] { new Vector3(0f, -1.5f, 4f), new Vector3(-2f, -1.5f, -1f), new Vector3(2f, -1.5f, -1f) };
		gear.gearGOs = new GameObject[wheels.Length];
		for (int i = 0; i < wheels.Length; i++)
		{
			var wheel = Child<WheelCollider>(jet.gameObject, "Wheel" + i);
			wheel.transform.localPosition = wheels[i];
			wheel.suspensionSpring = new JointSpring { spring = 100000f, damper = 10000f };
			gear.gearGOs[i] = wheel.gameObject;
		}
		return gear;
	}

	// J08: the gear button raises the gear at any speed, but lowering it is refused above 150 m/s.
	[Fact]
	public void Gear_is_refused_above_its_speed()
	{
		var controls = Controls();
		var jet = Jet(1000f, 160f);
		var gear = Gear(jet);
		controls.sldThrottle.value = 1f;
		Engine.Run(0.1f);
		Assert.Same(gear.gameObject, controls.goLandingGear);

		controls.TapLandingGear();
		Engine.Run(3.5f);
		Assert.False(gear.isGearDown);
		Assert.Equal(100000f, gear.gearGOs[0].GetComponent<WheelCollider>().brakeTorque);

		controls.TapLandingGear();
		Engine.Run(3.5f);
		Assert.False(gear.isGearDown);
		Assert.StartsWith("Exceed undercarriage speed.", controls.statsTextManager.textStatText.text);

		jet.myRigid.velocity = new Vector3(0f, 0f, 100f);
		Engine.Run(0.1f);
		controls.TapLandingGear();
		Engine.Run(3.5f);
		Assert.True(gear.isGearDown);
		Assert.True(gear.animationMixer.gearDown);
		NoErrors();
	}

	// J08: the hook button lowers the hook; raising the gear raises it too.
	[Fact]
	public void Raising_the_gear_raises_the_hook()
	{
		var controls = Controls();
		var jet = Jet(1000f, 100f);
		var gear = Gear(jet);
		gear.simAircraftHook = jet.gameObject.AddComponent<SimAircraftHookControl>();
		gear.simAircraftHook.animationMixer = gear.animationMixer;
		Engine.Run(0.1f);
		controls.TapHook();
		Assert.True(gear.simAircraftHook.hookDown);
		Assert.True(gear.animationMixer.hookDown);
		Assert.Equal(Color.green, controls.buttonHook.GetComponent<Image>().color);

		controls.TapLandingGear();
		Engine.Run(3.5f);
		Assert.False(gear.isGearDown);
		Assert.False(gear.simAircraftHook.hookDown);
		Assert.False(gear.animationMixer.hookDown);
		NoErrors();
	}

	// J09: the engine burns fuel by its thrust, the jet gets lighter, and the engine stops when the tank is dry.
	[Fact]
	public void Fuel_falls_with_burn_and_the_engine_stops_dry()
	{
		var controls = Controls();
		GlobalDifficulty.fuelConsumptionScale = 1f;
		GlobalDifficulty.fuelLoad = 1f;
		var jet = Jet(3000f, 150f);
		var engine = jet.GetComponentInChildren<SimTurbineEngine>();
		var fuel = jet.gameObject.AddComponent<SimFuelConsumption>();
		fuel.simJetThrust = jet.GetComponentInChildren<SimJetThrust>();
		fuel.simTurbineEngine = engine;
		fuel.aircraftRigid = jet.myRigid;
		fuel.dropTankRacks = new GameObject[0];
		fuel.maxIntFuel = 20f;
		fuel.flowRate_idle_kg_per_hour = 100f;
		controls.sldThrottle.value = 1f;
		Engine.Run(7f);
		Assert.InRange(fuel.currentIntFuel, 0.1f, 19.9f);
		float mass = jet.myRigid.mass;
		Assert.InRange(mass, fuel.emptyWeight + fuel.currentIntFuel * fuel.fuelDensity, fuel.emptyWeight + 20f * fuel.fuelDensity);

		Engine.Run(30f);
		Assert.True(fuel.currentIntFuel <= 0f);
		Assert.False(engine.engineON);
		Assert.False(engine.afterBurner);
		Assert.True(jet.myRigid.mass < mass);
		Engine.Run(20f);
		Assert.True(engine.engineRPM < 1000f, "rpm " + engine.engineRPM);
		NoErrors();
	}

	// J09: an AI keeps the fuel load it was given; the player's load does not overwrite it five seconds on.
	[Fact]
	public void An_AI_keeps_its_own_fuel_load()
	{
		Controls();
		GlobalDifficulty.fuelConsumptionScale = 1f;
		GlobalDifficulty.fuelLoad = 0.3f;
		var jet = Jet(3000f, 150f);
		var fuel = jet.gameObject.AddComponent<SimFuelConsumption>();
		fuel.simJetThrust = jet.GetComponentInChildren<SimJetThrust>();
		fuel.simTurbineEngine = jet.GetComponentInChildren<SimTurbineEngine>();
		fuel.aircraftRigid = jet.myRigid;
		fuel.dropTankRacks = new GameObject[0];
		fuel.maxIntFuel = 1000f;
		jet.BroadcastMessage("SetAIAircraft");
		Engine.Run(1f);
		jet.BroadcastMessage("SetFuelLoadPercent", 80f);
		Engine.Run(6f);
		Assert.Equal(800f, fuel.currentIntFuel, 1);
	}

	// J10: the collective (the throttle lever) spools the turbine and the rotor; full collective climbs, low sinks;
	// the tail rotor holds the heading against the main rotor's torque.
	[Fact]
	public void The_collective_lifts_the_helicopter()
	{
		var controls = Controls();
		new GameObject("SeaLevel").tag = "SeaLevel";
		var rb = Body("Heli", new Vector3(0f, 200f, 0f), 2000f, new Vector3(3f, 3f, 10f));
		var root = rb.gameObject;
		var heli = root.AddComponent<SimAircraft>();
		heli.isHeli = true;
		heli.myRigid = rb;
		heli.bodyDragCo = 0.01f;
		var atmosphere = root.AddComponent<SimAtmosphere>();
		atmosphere.aircraft = heli;
		// The autopilot's Update runs before the control's, as a prefab may order them.
		var autopilot = Child<SimHeliAutoPilot>(root, "AutoPilot");
		autopilot.simAircraft = heli;
		var auto = Child<TouchReceiver>(controls.gameObject, "tapAuto");
		auto.tag = "uiControlAuto";
		GameObject.FindGameObjectWithTag("FlightEnvironment").AddComponent<NaviText>().guiStyle = new GUIStyle();
		var control = root.AddComponent<SimAircraftControl>();
		autopilot.simAircraftControl = control;
		var engine = Child<SimTurbineEngine>(root, "Engine");
		engine.aircraftControl = control;
		engine.useThrottle = true;
		engine.engineON = true;
		engine.engineRPM = 3000f;
		var rotor = Child<SimHeliRotor>(root, "Rotor");
		rotor.transform.localPosition = new Vector3(0f, 2f, 0f);
		rotor.rotorsAnimation = rotor.gameObject.AddComponent<Animation>();
		rotor.rotorsAnimationClip = new AnimationClip("rotor", 1f);
		rotor.rotorsAnimation.AddClip(rotor.rotorsAnimationClip, "rotor");
		rotor.rotorSpinRender = new Renderer[0];
		rotor.rotorStaticRender = new Renderer[0];
		rotor.atmosphere = atmosphere;
		rotor.aircraftControl = control;
		rotor.aircraft = heli;
		rotor.heliEngine = engine;

		controls.sldThrottle.value = 1f;
		Engine.Run(8f);
		Assert.True(rb.velocity.y > 5f, "vy " + rb.velocity.y);
		Assert.True(heli.altitude > 200f);
		float full = rotor.liftForce;

		controls.sldThrottle.value = 0.2f;
		Engine.Run(8f);
		Assert.True(rotor.liftForce < full / 2f);
		Assert.True(rb.velocity.y < -1f, "vy " + rb.velocity.y);
		Assert.InRange(rb.angularVelocity.y, -0.05f, 0.05f);

		// Auto holds the altitude over the low collective, and hands the lever back when it is off.
		float held = heli.altitude;
		auto.touchEventTarget.BroadcastMessage("TouchTap", auto.name);
		Engine.Run(15f);
		Assert.InRange(heli.altitude, held - 30f, held + 30f);
		auto.touchEventTarget.BroadcastMessage("TouchTap", auto.name);
		Engine.Run(0.1f);
		Assert.Equal(0.2f, control.inputThrottle);
		NoErrors();
	}

	// The blocker's collider in front of the wheels holds the aircraft while the catapult pulls (the stand-in
	// solves no contacts, so this does it after each physics step).
	class BlockerContact : MonoBehaviour
	{
		public SimCatapult catapult;
		public Rigidbody body;
		public float stopZ;

		System.Collections.IEnumerator Start()
		{
			while (true)
			{
				yield return new WaitForFixedUpdate();
				if (catapult.blocker.activeSelf && body.position.z > stopZ)
				{
					body.position = new Vector3(body.position.x, body.position.y, stopZ);
					body.velocity = new Vector3(body.velocity.x, body.velocity.y, Mathf.Min(body.velocity.z, 0f));
				}
			}
		}
	}

	// The carrier under the flight environment (whose room manager relays the deck events): deck, wave and blast
	// door animations, one catapult with its blocker and the puller at the end of the track.
	static SimCatapult Carrier()
	{
		var env = GameObject.FindGameObjectWithTag("FlightEnvironment");
		env.AddComponent<RoomManagerNET>();
		var carrier = Node(env, "Carrier");
		var anim = carrier.AddComponent<Animation>();
		foreach (var clip in new[] { "wave", "blast_door_3", "blast_door_4" }) anim.AddClip(new AnimationClip(clip, 2f), clip);
		var mixer = carrier.AddComponent<SimCarrierAniMixer>();
		var deck = Child<BoxCollider>(carrier, "Deck");
		deck.transform.localPosition = new Vector3(0f, 10f, 0f);
		deck.size = new Vector3(60f, 19f, 300f);
		var catapult = Child<SimCatapult>(carrier, "Catapult3");
		catapult.transform.localPosition = new Vector3(0f, 21f, 0f);
		var trigger = catapult.gameObject.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(4f, 4f, 4f);
		catapult.gameObject.AddComponent<AudioSource>().clip = new AudioClip("catapult", 10f);
		catapult.catID = 3;
		catapult.carrierAnimationMixer = mixer;
		catapult.blocker = Node(catapult.gameObject, "Blocker");
		catapult.tPuller = Node(carrier, "Puller").transform;
		catapult.tPuller.localPosition = new Vector3(0f, 21f, 100f);
		Child<ChatVik>(env, "Chat").textChat = Child<Text>(env, "ChatText");
		return catapult;
	}

	// J11: taxied onto the catapult the jet is snapped to the track behind the blocker; after the attach delay the
	// crew calls MAX POWER, full throttle is reported to the catapult, and 3-6 s later the blocker drops, the
	// launch sounds and the catapult throws the jet off the bow.
	[Fact]
	public void The_catapult_launches_after_max_power()
	{
		var controls = Controls();
		Random.InitState(1);
		var catapult = Carrier();
		var jet = Jet(22.7f, 0f);
		jet.transform.position = new Vector3(0.5f, 22.7f, 0f);
		jet.gameObject.AddComponent<SimCatapultData>().launchForce = 150000f;
		jet.gameObject.AddComponent<AudioSource>().clip = new AudioClip("launch", 10f);
		jet.gameObject.AddComponent<CatapultCockpitSoundPlayer>();
		var gear = Gear(jet);
		var contact = catapult.gameObject.AddComponent<BlockerContact>();
		contact.catapult = catapult;
		contact.body = jet.myRigid;
		contact.stopZ = 0.5f;
		var chat = Object.FindObjectOfType<ChatVik>().textChat;

		Engine.Run(1f);
		Assert.Equal(SimCatapult.CatMode.Attach, catapult.catMode);
		Assert.Equal(0f, jet.transform.position.x, 3);
		Assert.True(catapult.blocker.activeSelf);
		Assert.Equal(0f, gear.animationMixer.ouSteering);
		Assert.Equal("IDLE your throttle!", chat.text);
		Assert.True(catapult.carrierAnimationMixer.GetComponent<Animation>()["blast_door_3"].speed > 0f);

		Engine.Run(10f);
		Assert.Equal(SimCatapult.CatMode.Rampup, catapult.catMode);
		Assert.EndsWith("MAX POWER!", chat.text);
		Assert.InRange(jet.transform.position.z, 0f, 0.6f);

		controls.sldThrottle.value = 1f;
		Engine.Run(0.1f);
		Assert.Equal(SimCatapult.CatMode.Launch, catapult.catMode);
		Engine.Run(2.8f);
		Assert.True(catapult.blocker.activeSelf);
		Assert.InRange(jet.transform.position.z, 0f, 0.6f);

		Engine.Run(3.2f);
		Assert.False(catapult.blocker.activeSelf);
		Assert.True(jet.GetComponent<AudioSource>().isPlaying);
		Assert.True(catapult.GetComponent<AudioSource>().isPlaying);
		Engine.Run(5f);
		Assert.Equal(SimCatapult.CatMode.Idle, catapult.catMode);
		Assert.Null(catapult.tAircraft);
		Assert.Equal(1f, gear.animationMixer.ouSteering);
		Assert.True(jet.myRigid.velocity.z > 40f, "speed " + jet.myRigid.velocity.z);
		NoErrors();
	}

	// J11: the hook button lowers the hook; the hook catches the deck wire and the wire pulls the landing jet to
	// a stop; raising the hook lets the wire go.
	[Fact]
	public void A_wire_stops_a_landing_aircraft()
	{
		var controls = Controls();
		var carrier = Carrier().transform.parent.gameObject;
		var wire = Child<SimArresterWire>(carrier, "Wire1");
		wire.transform.localPosition = new Vector3(0f, 20f, 60f);
		var wireBox = wire.gameObject.AddComponent<BoxCollider>();
		wireBox.isTrigger = true;
		wireBox.size = new Vector3(30f, 1f, 1f);
		wire.tLeftMail = Node(wire.gameObject, "NailL").transform;
		wire.tRightNail = Node(wire.gameObject, "NailR").transform;
		wire.wireRenderer1 = Child<LineRenderer>(wire.gameObject, "Line1");
		wire.wireRenderer2 = Child<LineRenderer>(wire.gameObject, "Line2");

		var jet = Jet(21.6f, 35f);
		jet.transform.position = new Vector3(0f, 21.6f, -20f);
		Gear(jet);
		var hookControl = jet.gameObject.AddComponent<SimAircraftHookControl>();
		var hook = Child<SimArresterHook>(jet.gameObject, "Hook");
		hook.tag = "PlayerHook";
		hook.transform.localPosition = new Vector3(0f, -1.5f, -6f);
		hook.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		hook.aircraftRig = jet.myRigid;
		hook.tHookTop = Node(hook.gameObject, "HookTop").transform;
		hook.hookController = hookControl;

		Engine.Run(0.1f);
		Assert.Same(jet.gameObject, controls.goHook);
		controls.TapHook();
		Assert.True(hookControl.hookDown);
		Engine.Run(8f);
		Assert.Same(wire.transform, hook.caughtWire);
		Assert.Same(jet.transform, wire.tAircraft);
		Assert.InRange(jet.myRigid.velocity.z, -1f, 1f);
		Assert.InRange(jet.transform.position.z, 60f, 110f);
		Assert.Equal(hook.tHookTop.position, wire.wireRenderer1.GetPosition(1));

		controls.TapHook();
		Engine.Run(0.1f);
		Assert.False(hookControl.hookDown);
		Assert.Null(wire.tAircraft);
		Assert.Null(hook.caughtWire);
		NoErrors();
	}

	// J12: "ready for takeoff" starts the winch, which tows the glider two seconds later; the hook button
	// releases the cable and the glider is told.
	[Fact]
	public void The_winch_tows_the_glider_until_the_hook_is_released()
	{
		var controls = Controls();
		var env = GameObject.FindGameObjectWithTag("FlightEnvironment");
		var ground = Child<BoxCollider>(env, "Ground");
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		ground.size = new Vector3(100f, 1f, 1000f);
		Child<TouchReceiver>(controls.gameObject, "hook").tag = "uiControlHook";

		var glider = new GameObject("Glider");
		glider.tag = "Player";
		glider.transform.position = new Vector3(0f, 1f, 300f);
		var rb = glider.AddComponent<Rigidbody>();
		rb.mass = 300f;
		glider.AddComponent<BoxCollider>().size = new Vector3(15f, 1f, 7f);
		glider.AddComponent<SimAircraftControl>();
		foreach (float z in new[] { 1.5f, -1.5f })
		{
			var wheel = Child<WheelCollider>(glider, "Wheel");
			wheel.transform.localPosition = new Vector3(0f, -0.5f, z);
			wheel.radius = 0.3f;
		}

		var winch = Child<SimWinchLaunch>(env, "Winch");
		winch.glider = rb;
		winch.winchHook = Node(glider, "WinchHook").transform;
		winch.winchHook.localPosition = new Vector3(0f, 0f, 2f);
		winch.powerFactor = 3000f;
		var panel = new GameObject("InFlightPanel").AddComponent<InFlightPanelScript>();
		panel.FlightEnvironmentObject = env;
		panel.ReadyForTakeoff = Node(panel.gameObject, "ReadyForTakeoff");
		panel.cameraMover = Child<CameraMover>(panel.gameObject, "UICamera");

		Engine.Run(1f);
		Assert.Same(winch.gameObject, controls.goHook);
		Assert.InRange(rb.velocity.magnitude, 0f, 0.1f);
		panel.SendMessage("TouchTap", "tapReadyForTakeoff");
		Assert.False(panel.ReadyForTakeoff.activeSelf);
		Engine.Run(1.9f);
		Assert.True(winch.release);
		Engine.Run(2f);
		Assert.False(winch.release);
		Assert.True(rb.velocity.z < -3f, "speed " + rb.velocity.z);

		controls.TapHook();
		Assert.True(winch.release);
		Assert.Null(winch.glider);
		Assert.StartsWith("Hook released", controls.statsTextManager.textStatText.text);
		NoErrors();
	}

	// J13: the helicopter's hook touches the cargo, which is slung on a spring joint and a cable; carried into the
	// drop-off zone it counts down and is let go three seconds later, and can be hooked again after 30 s.
	[Fact]
	public void A_sling_load_is_hooked_carried_and_released_in_the_zone()
	{
		Controls();
		var env = GameObject.FindGameObjectWithTag("FlightEnvironment");
		env.AddComponent<NaviText>().guiStyle = new GUIStyle();
		var zone = Child<BoxCollider>(env, "DropOffZone");
		zone.isTrigger = true;
		zone.transform.position = new Vector3(0f, 0f, 200f);
		zone.size = new Vector3(20f, 10f, 20f);
		var cargo = Child<HoistAttacher>(env, "Cargo");
		cargo.goCargo = cargo.gameObject;
		cargo.lineRenderer = cargo.gameObject.AddComponent<LineRenderer>();
		cargo.gameObject.AddComponent<Rigidbody>().useGravity = false;
		cargo.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);

		var heli = new GameObject("Heli");
		heli.transform.position = new Vector3(0f, 10f, 0f);
		var heliBody = heli.AddComponent<Rigidbody>();
		heliBody.useGravity = false;
		var hook = Child<BoxCollider>(heli, "Hook");
		hook.tag = "Hoist";
		hook.isTrigger = true;
		hook.transform.localPosition = new Vector3(0f, -9f, 0f);
		Engine.Run(0.1f);

		var joint = cargo.GetComponent<SpringJoint>();
		Assert.Equal(HoistAttacher.HoistStatus.Attached, cargo.hoistStatus);
		Assert.Same(heliBody, joint.connectedBody);
		Assert.Equal(cargo.slingLength, joint.maxDistance);
		Assert.True(cargo.lineRenderer.enabled);
		Assert.Equal(hook.transform.position, cargo.lineRenderer.GetPosition(1));

		// Flown to the zone (the stand-in has no joint solver, so both are moved there).
		heli.transform.position = new Vector3(0f, 10f, 200f);
		cargo.transform.position = new Vector3(0f, 1f, 200f);
		Engine.Run(2.5f);
		Assert.Equal(HoistAttacher.HoistStatus.Waiting, cargo.hoistStatus);
		Assert.NotNull(cargo.GetComponent<SpringJoint>());
		Engine.Run(1f);
		Assert.Null(cargo.GetComponent<SpringJoint>());
		Assert.False(cargo.lineRenderer.enabled);
		Engine.Run(30f);
		Assert.Equal(HoistAttacher.HoistStatus.Released, cargo.hoistStatus);
		NoErrors();
	}

	static void Stick(AdvancedTouchControlController controls, float x, float y)
	{
		var data = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(x, y) };
		if (x == 0f && y == 0f) controls.vehicle_joystickController.OnPointerUp(data);
		else controls.vehicle_joystickController.OnDrag(data);
	}

	static BoxCollider Ground()
	{
		var ground = new GameObject("Ground").AddComponent<BoxCollider>();
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		ground.size = new Vector3(1000f, 1f, 1000f);
		return ground;
	}

	// J14: in vehicle mode the touch joystick drives the car: motor torque on the wheels up to its top speed,
	// steering by speed, the speed on the HUD; let go, the wheels brake it to a stop.
	[Fact]
	public void A_car_drives_with_the_joystick()
	{
		var controls = Controls();
		Ground();
		var rb = Body("Car", new Vector3(0f, 1f, 0f), 1500f, new Vector3(2f, 1f, 4f));
		var root = rb.gameObject;
		var car = root.AddComponent<CarMechanicControl>();
		car.mainRig = rb;
		var wheels = new WheelCollider[4];
		for (int i = 0; i < 4; i++)
		{
			wheels[i] = Child<WheelCollider>(root, "Wheel" + i);
			wheels[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, -0.4f, i < 2 ? 1.4f : -1.4f);
			wheels[i].radius = 0.35f;
		}
		car.tractionWheels_Front = car.steeringWheels = new[] { wheels[0], wheels[1] };
		car.tractionWheels_Rear = new[] { wheels[2], wheels[3] };
		Engine.Run(1f);
		Assert.Equal("mph", controls.textSPEEDUnit.text);
		Assert.InRange(root.transform.position.y, 0.8f, 1f);

		Stick(controls, 100f, 150f);
		Engine.Run(3f);
		Assert.InRange(car.speed, 3f, car.maxSpeed_ms + 1f);
		Assert.True(root.transform.position.z > 5f);
		Assert.True(root.transform.position.x > 0.5f);
		Assert.Equal(Mathf.RoundToInt(car.speed * car.conv_factor).ToString(), controls.textSPEED.text);

		Stick(controls, 0f, 0f);
		Engine.Run(3f);
		Assert.True(car.speed < 0.1f, "speed " + car.speed);
		NoErrors();
	}

	static TankMechanicControl Tank(string name)
	{
		var root = new GameObject(name);
		var tank = root.AddComponent<TankMechanicControl>();
		tank.mainRig = root.AddComponent<Rigidbody>();
		tank.tCG = Node(root, "CG").transform;
		tank.wheels_L = new[] { Child<HingeJoint>(root, "WheelL") };
		tank.wheels_R = new[] { Child<HingeJoint>(root, "WheelR") };
		tank.mainRig.useGravity = false;
		return tank;
	}

	// J14: the tank's joystick sets each track's wheel motors: forward and right runs the left track faster;
	// with the stick centred and the tank stopped the wheels are locked. An AI tank takes no part in it.
	[Fact]
	public void The_joystick_drives_the_player_tank_tracks_and_not_an_AI_tank()
	{
		var controls = Controls();
		var tank = Tank("Tank");
		var ai = Tank("AITank");
		ai.SendMessage("SetAIAircraft");
		Engine.Run(0.1f);
		Assert.True(tank.wheels_L[0].useLimits);

		Stick(controls, 94f, 188f);
		Engine.Run(0.1f);
		Assert.Equal(1f, tank.leftWheelControl);
		Assert.Equal(0.75f, tank.rightWheelControl, 2);
		Assert.Equal(tank.maxWheelVelocity, tank.wheels_L[0].motor.targetVelocity);
		Assert.InRange(tank.wheels_R[0].motor.targetVelocity, 1120f, 1130f);
		Assert.Equal(240f * 50f, tank.wheels_L[0].motor.force);
		Assert.False(tank.wheels_L[0].useLimits);
		Assert.Equal(0f, ai.wheels_L[0].motor.targetVelocity);
		Assert.Equal(0f, ai.wheels_R[0].motor.targetVelocity);

		Stick(controls, 0f, -188f);
		Engine.Run(0.1f);
		Assert.Equal(-tank.maxWheelVelocity * 0.5f, tank.wheels_L[0].motor.targetVelocity);
		NoErrors();
	}

	// J14: the tank's tail camera turns the turret gunner toward the spot it aims at.
	[Fact]
	public void The_tank_camera_aims_the_turret()
	{
		var tank = new GameObject("Tank");
		tank.AddComponent<Rigidbody>().useGravity = false;
		new GameObject("CameraManager").AddComponent<CameraManager>().cameraControllers = new CameraController[0];
		var gunner = Child<PlayableGunnerManager>(tank, "Turret");
		gunner.directControl = true;
		gunner.tYaw = gunner.transform;
		gunner.tPitch = Node(gunner.gameObject, "Gun").transform;
		var cam = Child<TankTailCamControl>(tank, "TailCam");
		cam.myPlayer = tank;
		cam.turretGunnerManager = gunner;
		cam.turretAimSpot = Node(cam.gameObject, "AimSpot").transform;
		cam.turretAimSpot.position = new Vector3(10f, 10f * Mathf.Sqrt(2f) * Mathf.Tan(30f * Mathf.Deg2Rad), 10f);
		Engine.Run(3f);
		Assert.False(gunner.directControl);
		Assert.Equal(45f, gunner.tYaw.localEulerAngles.y, 0);
		Assert.Equal(330f, gunner.tPitch.localEulerAngles.x, 0);
		NoErrors();
	}

	// J11: when a player joins, the master's carrier sends the wave phase through the room manager, so every
	// deck rolls in step.
	[Fact]
	public void A_joining_player_gets_the_carrier_wave_phase()
	{
		PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, "1.0");
		Engine.Run(0.2f);
		PhotonNetwork.CreateRoom("deck", new RoomOptions(), null);
		Engine.Run(0.2f);
		var env = new GameObject("FlightEnvironment");
		env.AddComponent<PhotonView>();
		env.AddComponent<RoomManagerNET>().chatBraretia = Child<ChatVik>(env, "Chat");
		var carrier = Node(env, "Carrier");
		var anim = carrier.AddComponent<Animation>();
		anim.AddClip(new AnimationClip("wave", 20f), "wave");
		carrier.AddComponent<SimCarrierAniMixer>().hasBlastDoors = false;
		Engine.Run(1.5f);

		PhotonNetwork.AddRemotePlayer("bob");
		Engine.Run(0.1f);
		var sync = PhotonNetwork.SentRPCs.Find(r => r.methodName == "RPC_SyncWaveNow");
		Assert.NotNull(sync);
		Assert.Equal(PhotonTargets.Others, sync.target);
		Assert.InRange((float)sync.parameters[0], 1.3f, anim["wave"].time);
		NoErrors();
	}
}
