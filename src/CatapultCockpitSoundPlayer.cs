/*
 * Plays the attached AudioSource when SimCatapult broadcasts CatapultLaunchSoundPlay to the
 * aircraft.
 */
using UnityEngine;

public class CatapultCockpitSoundPlayer : MonoBehaviour {
	
	void CatapultLaunchSoundPlay () {
		GetComponent<AudioSource>().Play();
	}
}
