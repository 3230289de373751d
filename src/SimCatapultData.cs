/*
 * Per-aircraft catapult settings that SimCatapult copies on contact.
 */
using UnityEngine;

public class SimCatapultData : MonoBehaviour {
	
	public float launchForce;
	public float blocker_Z_dist = 9.721803f;
}
