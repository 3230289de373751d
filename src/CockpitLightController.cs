/*
 * Every five seconds, sets the cockpit and taxi lights by time of day. At night the cockpit light
 * and a white panel tint come on, and the taxi light follows gear state; by day both lights go off
 * and the panel turns grey.
 */
using UnityEngine;

public class CockpitLightController : MonoBehaviour {

	public Light cockpitLight;
	public Light taxLight;
	public SimLandingGear simLandingGear;
	public StateObserverController stateObseverController;
	public Material panelMaterial;

	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate", 0f, 5f);

	}

	void SlowUpdate(){
		// The OR covers a night span that wraps past midnight, running from night start until noon
		// start.
		if (GlobalDayNight.timeOfDay >= GlobalDayNight.timeNight_start || GlobalDayNight.timeOfDay <= GlobalDayNight.timeNoon_start) {
			if (cockpitLight) {
				cockpitLight.gameObject.SetActive (true);
				if (panelMaterial) {
					panelMaterial.SetColor ("_Color", Color.white);
				}

			}
			if (simLandingGear) {
				if (simLandingGear.isGearDown) {
					if (taxLight) {
						taxLight.gameObject.SetActive (true);
					}
				} else {
					if (taxLight) {
						taxLight.gameObject.SetActive (false);
					}
				}
			} else if (stateObseverController) {
				if (stateObseverController.gearUp) {
					if (taxLight) {
						taxLight.gameObject.SetActive (false);
					}

				} else {
					if (taxLight) {
						taxLight.gameObject.SetActive (true);
					}
				}
			} else {
				if (taxLight) {
					taxLight.gameObject.SetActive (true);
				}
			}
		} else {
			if (cockpitLight) {
				cockpitLight.gameObject.SetActive (false);
				if (panelMaterial) {
					panelMaterial.SetColor ("_Color", new Color (0.5f, 0.5f, 0.5f, 1f));
				}
			}

			if (taxLight) {
				taxLight.gameObject.SetActive (false);
			}
		}
	}
}
