/*
 * Guides the player through waypoints in order. All waypoints start inactive; after ten seconds
 * only the first is shown and sent Trigger. A once-a-second check advances when the player is
 * within 1500 units of the current waypoint, and a WayPoint trigger reports completion by name.
 * Both paths stop the check after the last waypoint.
 */
using UnityEngine;

public class PlayerWaypointController : MonoBehaviour {

	public Transform[] waypoints;
	public int iWP;
	public float wpDistance;
	public GameObject player;
	
	float wpRadius = 1500f;
	
	void Awake()
	{
		foreach (Transform t in waypoints)
		{
			t.gameObject.SetActive(false);
		}
	}
	
	void Start () {
		InvokeRepeating("SlowUpdate",10f,1f);
		Invoke("SlowStart",10f);
	}
	
	void SlowStart()
	{
		SetWP(0);
	}
	
	void SlowUpdate()
	{
		// The player is found lazily by tag, and the tick that does the lookup skips the distance
		// check.
		if (player == null)
		{
			player = GameObject.FindGameObjectWithTag("Player");
			return;
		}
		wpDistance = Vector3.Distance(waypoints[iWP].position,player.transform.position);
	
		if (wpDistance < wpRadius)
		{
			iWP++;
			if (iWP >= waypoints.Length)
			{
				CancelInvoke("SlowUpdate");
				return;
			}
			else
			{
				SetWP(iWP);
			}
		}
	}
	
	/// <summary>
	/// A WayPoint flown through (its trigger) counts as reached at once.
	/// </summary>
	void OnWaypointCompleted(string wpName)
	{
		if (iWP < waypoints.Length && waypoints[iWP].name == wpName)
		{
			iWP++;
			if (iWP >= waypoints.Length)
				CancelInvoke("SlowUpdate");
			else
				SetWP(iWP);
		}
	}

	void SetWP(int wpIndex)
	{
		foreach (Transform t in waypoints)
		{
			t.gameObject.SetActive(false);
		}
		waypoints[wpIndex].gameObject.SetActive(true);
		waypoints[wpIndex].gameObject.BroadcastMessage("Trigger",SendMessageOptions.DontRequireReceiver);
	}
}
