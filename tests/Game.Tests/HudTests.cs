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
		Engine.Run(90.5f, 0.01f);
		Assert.Equal("01:30", clock.textLCD.text);
	}

	// J59: a reversed fuel needle settles at the negated table angle instead of flipping sign each frame.
	[Fact]
	public void Reversed_fuel_needle_settles_on_the_negated_table_angle()
	{
		var plane = new GameObject("Plane");
		var fuel = plane.AddComponent<SimFuelConsumption>();
		fuel.enabled = false;
		fuel.currentIntFuel = 50f;                       // 150 L shown with the scale 3
		GlobalDifficulty.fuelConsumptionScale = 3f;
		var needle = new GameObject("Needle");
		var gauge = plane.AddComponent<FUEL_QUAN_VOL>();
		gauge.simFuelConsump = fuel;
		gauge.objIndicator = needle;
		gauge.isReverse = true;
		gauge.dataTable = new float[] { 0f, 20f, 40f };  // 150 L is halfway between 20 and 40
		Engine.Run(20f);
		Assert.Equal(-30f, Mathf.DeltaAngle(0f, needle.transform.localEulerAngles.z), 1);
		Engine.Step(0.02f);
		Assert.Equal(-30f, Mathf.DeltaAngle(0f, needle.transform.localEulerAngles.z), 1);
	}

	// J59: the GPS shows track, distance and bearing to the turn point, and moves on to the next
	// one when the aircraft reaches it.
	[Fact]
	public void Gps_moves_to_the_next_turn_point_when_the_aircraft_reaches_one()
	{
		var home = new GameObject("HOME") { tag = "wpHome" };
		var tp1 = new GameObject("TP1");
		tp1.transform.position = new Vector3(0f, 0f, 18520f);
		var plane = new GameObject("Plane");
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
		Assert.Equal("000", gps.textTrack.text);
		Assert.Equal("000", gps.textBrg.text);
		Assert.Equal(" 9.9", gps.textDist.text);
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
		body.velocity = new Vector3(0f, 0f, 40f);
		Engine.Run(0.1f);
		Assert.True(warning.GO_textStall.activeSelf);
		body.velocity = new Vector3(0f, 0f, 150f);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
		Assert.False(warning.GO_textStall.activeSelf);
	}
}
