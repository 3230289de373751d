/*
 * Every 21 seconds, activates the runway light objects when the time of day is at least night
 * start minus 1 or at most noon start plus 1, otherwise deactivates them.
 */
using UnityEngine;

public class RunwayLightController : MonoBehaviour {
	public GameObject goRunwayLight;
	public GameObject goRunwayLight2;

	void Start () {
		InvokeRepeating("SlowUpdate", 21f, 21f);
	}
	
	void SlowUpdate () {
		if (GlobalDayNight.timeOfDay >= GlobalDayNight.timeNight_start-1f || GlobalDayNight.timeOfDay <= GlobalDayNight.timeNoon_start + 1f) {
			goRunwayLight.SetActive(true);
			// The second light object is optional.
			if (goRunwayLight2) goRunwayLight2.SetActive(true);
		} else {
			goRunwayLight.SetActive(false);
			if (goRunwayLight2) goRunwayLight2.SetActive(false);
		}
	}
}
