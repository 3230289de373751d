using UnityEngine;

/// <summary>
/// The scene's day/night look: fog colour and ambient light follow their colour controllers, the
/// sky dome is tinted with the fog colour (so it meets the fog at the horizon), and the sun light's intensity is
/// sunInstensity by day, dimmed at night.
/// SetTargetColor (sent when the clock is set) makes every colour controller re-read the clock.
/// </summary>
public class EnvColorController : MonoBehaviour {

	public GameObject sky;
	public GenericDayNightColorController fogColorController;
	public GenericDayNightColorController ambientColorController;
	public GenericDayNightColorController sunColorController;

	public Light sunLight;
	public float sunInstensity = 1f;
	public float nightIntensityFactor = 0.1f;

	void SetTargetColor () {
		if (fogColorController) {
			fogColorController.SetTargetColor ();
		}
		if (ambientColorController) {
			ambientColorController.SetTargetColor ();
		}
		if (sunColorController) {
			sunColorController.SetTargetColor ();
		}
	}

	private Renderer skyRenderer;

	void Start () {
		if (sky) {
			skyRenderer = sky.GetComponent<Renderer> ();
		}
	}

	void Update () {
		if (fogColorController) {
			RenderSettings.fogColor = fogColorController.color;
		}
		if (fogColorController && skyRenderer) {
			skyRenderer.material.SetColor ("_TintColor", fogColorController.color);
		}
		if (ambientColorController) {
			RenderSettings.ambientLight = ambientColorController.color;
		}
		if (sunLight) {
			float t = GlobalDayNight.timeOfDay;
			bool night = t >= GlobalDayNight.timeNight_start || t < GlobalDayNight.timeDawn_start;
			float target = night ? sunInstensity * nightIntensityFactor : sunInstensity;
			sunLight.intensity = Mathf.Lerp (sunLight.intensity, target, Time.deltaTime);
		}
	}
}
