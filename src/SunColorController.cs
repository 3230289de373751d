/*
 * Each frame copies colorController's color onto the sun light and onto sunGlowMaterial's
 * _TintColor.
 */
using UnityEngine;

public class SunColorController : MonoBehaviour {
	public Light sunLight;
	public LensFlare lensFlare;
	public Material sunGlowMaterial;
	public GenericDayNightColorController colorController;

	void Update () {
		sunLight.color = colorController.color;
		sunGlowMaterial.SetColor("_TintColor", colorController.color);
	}
}
