/*
 * Pushes this map's sky texture and its fog, ambient and sun colors for dawn, noon, dusk and night
 * into the scene's sun/moon color controllers. It also sets the sun altitude, sun intensity and
 * the map camera's light intensity. Fog density is applied at start, everything else five seconds
 * later.
 */
using UnityEngine;

/// <summary>
/// Used in Santiago, Sicily, Solomons-Tulagi, Pervitin
/// </summary>
public class SkyTextureLoader : MonoBehaviour {
	public Texture skyTexture;
	public Color fogColor_Dawn;
	public Color fogColor_Noon;
	public Color fogColor_Dusk;
	public Color fogColor_Night;
	public Color ambientColor_Dawn;
	public Color ambientColor_Noon;
	public Color ambientColor_Dusk;
	public Color ambientColor_Night;
	public Color sunColor_Dawn;
	public Color sunColor_Noon;
	public Color sunColor_Dusk;
	public Color sunColor_Night;

	public float SunAltitudeAngle = 90f;

	public float SunIntensity = 2f;

	public float MapLightIntensity = 1.5f;

	public bool modifyFogDensity = false;
	public float fogDensity = 0.00009f;

	void Start () {
		// Values land 5 seconds after start, so anything set on those controllers before then is
		// overwritten.
		Invoke("LateStart", 5f);

		// Without modifyFogDensity the existing fog density is left as is.
		if (modifyFogDensity)
			RenderSettings.fogDensity = fogDensity;	//Fog density defined in Terrain
	}

	void LateStart () {
		MapCameraController.mapLightIntensity = MapLightIntensity;

		// Each assignment looks the controller up again; if none is active, the member access
		// throws a NullReferenceException and every later assignment is skipped.
		FindObjectOfType<SunMoonController>().SunAltitudeAngle = SunAltitudeAngle;

		// The sky texture goes into the _MainTex slot of the sky renderer's material instance.
		FindObjectOfType<SunMoonController>().environmentColorController.sky.GetComponent<Renderer>().material.SetTexture("_MainTex", skyTexture);
		// The fog, ambient and sun controllers each get their own four time-of-day colors.
		FindObjectOfType<SunMoonController>().environmentColorController.fogColorController.colorDawn = fogColor_Dawn;
		FindObjectOfType<SunMoonController>().environmentColorController.fogColorController.colorNoon = fogColor_Noon;
		FindObjectOfType<SunMoonController>().environmentColorController.fogColorController.colorDusk = fogColor_Dusk;
		FindObjectOfType<SunMoonController>().environmentColorController.fogColorController.colorNight = fogColor_Night;
		FindObjectOfType<SunMoonController>().environmentColorController.ambientColorController.colorDawn = ambientColor_Dawn;
		FindObjectOfType<SunMoonController>().environmentColorController.ambientColorController.colorNoon = ambientColor_Noon;
		FindObjectOfType<SunMoonController>().environmentColorController.ambientColorController.colorDusk = ambientColor_Dusk;
		FindObjectOfType<SunMoonController>().environmentColorController.ambientColorController.colorNight = ambientColor_Night;
		FindObjectOfType<SunMoonController>().environmentColorController.sunColorController.colorDawn = sunColor_Dawn;
		FindObjectOfType<SunMoonController>().environmentColorController.sunColorController.colorNoon = sunColor_Noon;
		FindObjectOfType<SunMoonController>().environmentColorController.sunColorController.colorDusk = sunColor_Dusk;
		FindObjectOfType<SunMoonController>().environmentColorController.sunColorController.colorNight = sunColor_Night;

		FindObjectOfType<SunMoonController>().environmentColorController.sunInstensity = SunIntensity;
	}
}
