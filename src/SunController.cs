/*
 * Advances a clock by timeScale minutes each second. Every frame it eases the sun angle toward
 * that time, then sets the pitch, the light intensity and a matching grey ambient light while the
 * angle stays between 0 and 180.
 */
using UnityEngine;

public class SunController : MonoBehaviour {
	public Light sunLight;
	public float hour = 12f;
	public float minute = 0f;
	public float timeScale = 1f;
	public float sunAngle = 0;
	
	private Transform tSun;

	void Start () {
		InvokeRepeating("SlowUpdate", 1.0f, 1.0f);
		tSun = sunLight.transform;
	}

	void SlowUpdate()
	{
		minute += timeScale;

		// With timeScale 1, minute goes 59, 60, 61, and only at 61 does it reset to 0 and advance
		// the hour.
		if (minute > 60f)
		{
			minute = 0f;
			hour++;
			if (hour > 23f)
			{
				hour = 0f;
			}
		}
	}

	void Update()
	{
		// Noon gives 90, and each hour is 15 degrees, so 6:00 gives 0 and 18:00 gives 180.
		float _sunAngle = (hour-12f+minute/60f)*15f + 90f;
		sunAngle = Mathf.Lerp(sunAngle, _sunAngle, Time.deltaTime);

		if ((sunAngle >= 0) && (sunAngle <= 180))
		{
			float _intensity;
			if (sunAngle > 90f)
			{
				// Intensity peaks at 1 at 90 degrees and falls linearly to 0 at both ends; for
				// example, 135 gives 0.5.
				_intensity = (180f - sunAngle)/90f;
			}
			else
			{
				_intensity = (sunAngle)/90f;
			}
			sunLight.intensity = _intensity;

			// Adjust global ambient keeps unlighted areas from being completely black
			RenderSettings.ambientLight = new Color(_intensity, _intensity, _intensity);

			tSun.localEulerAngles = new Vector3(sunAngle, 0f, 0f);
		}
	}
}
