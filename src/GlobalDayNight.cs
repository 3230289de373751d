/*
 * Shared day-night clock and the start times of each phase, all in fractional hours from 0 to 24.
 */
using UnityEngine;

public class GlobalDayNight : MonoBehaviour {

	public static float timeOfDay;
	public static float timeOfDay_hour;
	public static float timeOfDay_min;

	/// <summary>
	/// In fractional hours, 5.7 is 5:42 and 6.4 is 6:24.
	/// </summary>
	public static float timeDawn_start = 5.7f;		//timeOfDay 0 - 24
	public static float timeNoon_start = 6.4f;			//timeOfDay 0 - 24

	public static float timeDusk_start = 16.9f;			//timeOfDay 0 - 24
	public static float timeNight_start = 17.5f;			//timeOfDay 0 - 24




}
