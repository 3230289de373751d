using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A networked AI group: the master client spawns unitCount AI units (AIManagerNET prefabs from
/// Resources) in a line abreast behind this spot, with the instantiation data AIManagerNET reads
/// (team, skill, weapon, position above sea level, rotation, fuel, skin). The units fly wayPoints,
/// which this group numbers and gives its teamID. Lost units are replaced after respawnDelay.
/// </summary>
public class AIGroupSpawnNET : MonoBehaviour {

	public string teamID;
	public WayPoint_AI[] wayPoints;

	public GameObject[] AI_network_prefab;
	public int unitCount = 3;
	public float skillLevel = 0.75f;
	public int weaponIndex;
	public float fuelLoadPercent = 100f;
	public int skinSelect;
	public float spacing = 60f;
	public float startDelay = 5f;
	public bool respawn = true;
	public float respawnDelay = 60f;

	private List<GameObject> units = new List<GameObject> ();
	private int spawnCounter;
	private float lostTime = -1f;

	void Awake () {
		if (string.IsNullOrEmpty (teamID)) {
			teamID = name;
		}
		// The route belongs to this team; waypoints are numbered in the order given and, unless
		// linked already, loop back to the first.
		for (int i = 0; i < wayPoints.Length; i++) {
			wayPoints [i].teamID = teamID;
			wayPoints [i].index = i;
			if (wayPoints [i].NextWP == null) {
				wayPoints [i].NextWP = wayPoints [(i + 1) % wayPoints.Length];
			}
		}
	}

	void Start () {
		Invoke ("SpawnGroup", startDelay);
		InvokeRepeating ("SlowUpdate", startDelay + 2f, 2f);
	}

	void SpawnGroup () {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		for (int i = 0; i < unitCount; i++) {
			SpawnUnit ();
		}
	}

	void SpawnUnit () {
		Transform t = transform;
		Vector3 seaLevel = Vector3.zero;
		GameObject goSeaLevel = GameObject.FindGameObjectWithTag ("SeaLevel");
		if (goSeaLevel) {
			seaLevel = goSeaLevel.transform.position;
		}

		// Alternately right and left of the spot, one spacing further out and back per pair.
		int n = spawnCounter % Mathf.Max (unitCount, 1);
		float side = (n % 2 == 0) ? 1f : -1f;
		float row = (n + 1) / 2;
		Vector3 pos = t.position + t.right * side * row * spacing - t.forward * row * spacing;
		spawnCounter++;

		object[] data = new object[] {
			teamID,
			skillLevel,
			weaponIndex,
			pos - seaLevel,
			t.rotation,
			fuelLoadPercent,
			skinSelect
		};
		GameObject prefab = AI_network_prefab [Random.Range (0, AI_network_prefab.Length)];
		GameObject unit = PhotonNetwork.InstantiateSceneObject (prefab.name, pos, t.rotation, 0, data);
		if (PhotonNetwork.offlineMode) {
			// Offline AIManagerNET reads no instantiation data, so the group hands its values on.
			AIManagerNET ai = unit.GetComponent<AIManagerNET> ();
			ai.teamID = teamID;
			ai.skillLevel = skillLevel;
			ai.wpIndex = weaponIndex;
			ai.fuelLoadPercent = fuelLoadPercent;
			ai.skinSelect = skinSelect;
		}
		units.Add (unit);
	}

	void SlowUpdate () {
		if (!PhotonNetwork.isMasterClient) {
			return;
		}
		units.RemoveAll (u => u == null);
		if (!respawn || units.Count >= unitCount) {
			lostTime = -1f;
			return;
		}
		if (lostTime < 0f) {
			lostTime = Time.time;
		} else if (Time.time - lostTime >= respawnDelay) {
			lostTime = -1f;
			SpawnUnit ();
		}
	}
}
