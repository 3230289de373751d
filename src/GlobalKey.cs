/*
 * Holds a shared key name whose string value matches the field's own name.
 */
using UnityEngine;

public class GlobalKey : MonoBehaviour {

	public static string lastCrashAircraftName = "lastCrashAircraftName";






}
