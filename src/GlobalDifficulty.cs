/*
 * Static difficulty values for fuel consumption and load, time scale, and the starting hour and
 * minute.
 */
using UnityEngine;

public class GlobalDifficulty : MonoBehaviour {

	public static float fuelConsumptionScale = 3f;
	public static float fuelLoad = 1f;

	public static float timeScale = 1f;
	public static float startHour = -1f;
	public static float startMin = -1f;


}
