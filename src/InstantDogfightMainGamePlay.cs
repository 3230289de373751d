/*
 * Spawns the AI aircraft queued in InstantDogfightPanelController's static lists once the game
 * scene starts. Awake places the battle centre at the chosen altitude and scales waypoint speed
 * from it, and Start broadcasts "SlowStart". SlowStart then spawns all allied entries before the
 * axis ones. Each spawn entry gets its own team ID and its own cloned ring of waypoints, and its
 * units appear one second apart at a shared spawn spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class InstantDogfightMainGamePlay : MonoBehaviour
{
	
	public Transform[] tSide1_Spawnspots;
	public Transform[] tSide2_Spawnspots;
	public WayPoint_AI[] waypoints_side1;
	public WayPoint_AI[] waypoints_side2;
	public Transform tBattleCenter;
	public float waypointSpeed = 100f;
	
	void Awake ()
	{
		tBattleCenter.position = new Vector3 (0, InstantDogfightPanelController.gameAltitude, 0);
		// Example: altitude 2000 gives 43, so the floor of 100 applies; 6000 gives 129.
		waypointSpeed = Mathf.Max (InstantDogfightPanelController.gameAltitude * 0.0215f, 100);
	}
	
	// Use this for initialization
	void Start ()
	{
		BroadcastMessage ("SlowStart");
	}

	IEnumerator SlowStart ()
	{
		yield return new WaitForSeconds (5);

		int spawnSpotIndex = 0;
		foreach (var ai in InstantDogfightPanelController.alliesList) {
			// At least four seconds pass between entries, so Time.time differs and each entry gets
			// a distinct team ID.
			string teamID = "Allies_" + Time.time.ToString ();
			WayPoint_AI[] _waypoints = SpawnWaypoint (teamID, waypoints_side1);
			for (int i = 0; i < ai.count; i++) {
				SpawnAIUnit (ai, tSide1_Spawnspots [spawnSpotIndex], teamID, InstantDogfightPanelController.ai_skill_level, _waypoints);
				yield return new WaitForSeconds (1);
			}
			spawnSpotIndex++;
			// Spawn spots are used in turn and wrap around; with four spots, the fifth entry
			// reuses the first.
			if (spawnSpotIndex >= tSide1_Spawnspots.Length) {
				spawnSpotIndex = 0;
			}
			yield return new WaitForSeconds (4);
		}
		
		
		spawnSpotIndex = 0;
		foreach (var ai in InstantDogfightPanelController.axisList) {
			string teamID = "Axis_" + Time.time.ToString ();
			WayPoint_AI[] _waypoints = SpawnWaypoint (teamID, waypoints_side2);
			for (int i = 0; i < ai.count; i++) {
				SpawnAIUnit (ai, tSide2_Spawnspots [spawnSpotIndex], teamID, InstantDogfightPanelController.ai_skill_level, _waypoints);
				yield return new WaitForSeconds (1);
			}
			spawnSpotIndex++;
			if (spawnSpotIndex >= tSide2_Spawnspots.Length) {
				spawnSpotIndex = 0;
			}
			yield return new WaitForSeconds (4);
		}
	}
	
	WayPoint_AI[] SpawnWaypoint (string teamID, WayPoint_AI[] waypoints)
	{
		WayPoint_AI[] returnWaypoints = new WayPoint_AI[waypoints.Length];
		for (int i = 0; i < waypoints.Length; i++) {
			GameObject wpObj = Instantiate (waypoints [i].gameObject) as GameObject;
			// The team ID in the name and the SetTeamID broadcast tie these clones to a single
			// group.
			wpObj.name = waypoints [i].name + "_" + teamID;
			wpObj.transform.parent = transform;
			wpObj.transform.position = waypoints [i].transform.position;
			wpObj.BroadcastMessage ("SetTeamID", teamID);
			wpObj.SetActive (true);
			returnWaypoints [i] = wpObj.GetComponent<WayPoint_AI> ();

		}
		
		// Links the clones into a closed loop, e.g. with three: 0→1, 1→2, 2→0.
		for (int i = 0; i < returnWaypoints.Length; i++) {
			int next = i + 1;
			if (next >= returnWaypoints.Length) {
				next = 0;
			}
			returnWaypoints [i].NextWP = returnWaypoints [next];
			returnWaypoints [i].targetSpeed = waypointSpeed;
		}
		
		return returnWaypoints;
	}
	
	void SpawnAIUnit (InstantDogfightPanelController.AISpawn ai, Transform spawnSpot, string teamID, float skillFactor, WayPoint_AI[] waypoints)
	{
		// The prefab path comes from AIUnitLib by the unit's enum name and is loaded through
		// Resources.
		GameObject unitPrefab = (GameObject)Instantiate (Resources.Load (AIUnitLib.GetPrefabPath (ai.aiUnit.ToString ())));
		// The instance is kept inactive while it is renamed, parented and placed, and is activated
		// again only once it sits at the spawn spot.
		unitPrefab.SetActive (false);

		// The instance ID suffix gives each spawned aircraft a distinct name.
		unitPrefab.name = unitPrefab.name + unitPrefab.GetInstanceID ().ToString ();
		unitPrefab.transform.parent = transform;
		unitPrefab.transform.position = spawnSpot.position;
		unitPrefab.transform.eulerAngles = spawnSpot.eulerAngles;
		unitPrefab.SetActive (true);
		unitPrefab.BroadcastMessage ("SetWaypoints", waypoints);
		unitPrefab.BroadcastMessage ("SetTeamID", teamID);
		unitPrefab.BroadcastMessage ("SetSkillLevel", skillFactor);
	}
}
