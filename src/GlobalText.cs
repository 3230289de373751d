/*
 * Shared message text whose \n escapes break it across several lines.
 */
using UnityEngine;

public class GlobalText : MonoBehaviour {

	public static string text_AircraftDamaged = "This aircraft is out of service \n due to damages from the last battle.\n\nPlease select a different one and \nthis aircraft will be fixed \non your next battle.";



}
