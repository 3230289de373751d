/*
 * When the player enters its trigger, reports its own name upward as completed, activates the next
 * waypoint if one is set, and deactivates itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WayPoint : MonoBehaviour {
	public bool testReach;
	
	public GameObject nextWP;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			SendMessageUpwards("OnWaypointCompleted",gameObject.name,SendMessageOptions.RequireReceiver);
			
			if (nextWP)
			{
				nextWP.SetActive(true);
			}
			gameObject.SetActive(false);
		}
	}
}
