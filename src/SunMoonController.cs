/*
 * Runs the game clock and turns the sun. Start chooses the start time and clock speed from the
 * difficulty mode, or from a forced start hour. OneSecond advances the minutes and publishes the
 * time to GlobalDayNight and gunner_error_factor. Update keeps the sun at the player's height and
 * eases its angle toward the current hour. Easy and Hard freeze the clock at noon and switch the
 * environment colour controller off after 60 seconds; SetTime can restart time and switch it back
 * on.
 */
using UnityEngine;

public class SunMoonController : MonoBehaviour {

	public EnvColorController environmentColorController;

	public static float gunner_error_factor = 0.0f;

	public float hour = 12f;
	public float minute = 0f;
	private float timeScale = 1f;
	public float timeOfDay;
	private float newSunAngle;
	public float newSun_X_Angle;
	public float SunAltitudeAngle = 90f;
	
	private Transform t;
	private Transform tPlayer;
	private float z = 0.0f;
	private GameObject player;

	void Start()
	{
		t = transform;

		switch(GlobalGamePlayInterface.gameDiffMode)
		{
		case GlobalGamePlayInterface.GameDiffMode.Easy:
		case GlobalGamePlayInterface.GameDiffMode.Hard:
			hour = 12f;
			minute = 0f;
			GlobalDifficulty.timeScale = 0f;
			// A single tick with timeScale 0 publishes noon without moving the clock.
			OneSecond();
			environmentColorController.gameObject.BroadcastMessage("SetTargetColor", SendMessageOptions.DontRequireReceiver);
			Invoke("DisableEnvColorController", 60f);
			break;
			
		case GlobalGamePlayInterface.GameDiffMode.Realistic:
			GlobalDifficulty.timeScale = 0.5f;
			hour = 6f;
			minute = 0f;
			InvokeRepeating("OneSecond", 1.0f, 1.0f);
			break;
		}

		// Force start game hour and time (if game difficulty is "Practice")
		if (GlobalDifficulty.startHour > -1)
		{
			hour = GlobalDifficulty.startHour;
			minute = GlobalDifficulty.startMin;
			GlobalDifficulty.timeScale = 0.016666668f;
			// The check keeps a second repeating tick from being added when Realistic mode already
			// started one.
			if (!IsInvoking("OneSecond"))
				InvokeRepeating("OneSecond", 1.0f, 1.0f);
		}
	}

	void DisableEnvColorController()
	{
		environmentColorController.gameObject.BroadcastMessage("SetTargetColor", SendMessageOptions.DontRequireReceiver);
		environmentColorController.gameObject.SetActive(false);
	}

	void OneSecond()
	{
		if ((timeOfDay >= 5.0f) && (timeOfDay <= 19f))
		{//  5am - 7pm time scale is 1/2 normal speed
			// The check uses timeOfDay from the previous tick, so the first tick, with timeOfDay
			// still 0, runs at full rate. Between 5:00 and 19:00 the rate is halved; for example,
			// Realistic's 0.5 adds 0.25 minute per second.
			timeScale = 0.5f * GlobalDifficulty.timeScale;
		}
		else
		{
			timeScale = 1 * GlobalDifficulty.timeScale;
		}

		minute += timeScale;

		if (minute > 60f)
		{
			minute = 0f;
			hour++;
			if (hour > 23f)
			{
				hour = 0f;
			}
		}
		
		timeOfDay = hour + minute / 60f;
		GlobalDayNight.timeOfDay = timeOfDay;
		GlobalDayNight.timeOfDay_hour = hour;
		GlobalDayNight.timeOfDay_min = minute;
		// The clamped value passes 0.5 only after 18:00, so the factor is 1 from then until
		// midnight and 0 at all other times.
		gunner_error_factor = Mathf.Clamp01((timeOfDay - 12f) / 12f);
		
		if(gunner_error_factor > 0.5f)
		{
			gunner_error_factor = 1;
		}
		else
		{
			gunner_error_factor = 0;
		}
	}

	// Called when we want to set sun time hour
	public void SetTime(int _hour, int _minute, float _timeScale, bool enableTimeProgress)
	{
		hour = _hour;
		minute = _minute;
		GlobalDifficulty.timeScale = _timeScale;

		if (enableTimeProgress)
		{
			// Cancelling the pending shutdown keeps the colour controller active while the clock
			// runs.
			CancelInvoke("DisableEnvColorController");
			environmentColorController.gameObject.SetActive(true);
			if (!IsInvoking("OneSecond"))
				InvokeRepeating("OneSecond", 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Only hour changes here; timeOfDay and GlobalDayNight catch up on the next OneSecond tick, if
	/// one is running.
	/// </summary>
	void SetSunMoonTimeHour(int _hour)
	{
		hour = _hour;
	}

	void SetSunMoonTimeMintue(int _minute)
	{
		minute = _minute;
	}

	void Update()
	{
		// An altitude of 90 gives an x tilt of 0, and lower altitudes tilt the sun's path further.
		newSun_X_Angle = (90f-SunAltitudeAngle);

		// !!!! Always move and rotate Sun above player level
		if (player == null)
		{
			player = GameObject.FindGameObjectWithTag("Player");
			if (player)
			{
				tPlayer = player.transform;
			}
		}
		else
		{
			// Only y is copied, so the sun pivot follows the player's height but keeps its own x
			// and z.
			t.position = new Vector3(t.position.x, tPlayer.position.y, t.position.z);
		}
		// !!!! END


		
		// For Sun moving from east to west
		newSunAngle = (((hour - 12f) + (minute / 60f)) * 15f) - 90f;
		// Noon gives -90 and each hour adds 15 degrees; LerpAngle eases z toward that value by the
		// shorter way round.
		z = Mathf.LerpAngle(z, newSunAngle, Time.deltaTime);				// Using z angle (original implement...)

		t.localEulerAngles = new Vector3(newSun_X_Angle, t.localEulerAngles.y, z);		// Using x angle and original y angle under
	}
}
