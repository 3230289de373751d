using UnityEngine;

/// <summary>
/// Loads the chosen terrain under this object and, once the terrain has built its colliders and
/// asks for it (LoadMission), the chosen mission, both from Resources.
/// </summary>
public class MissionLoader : MonoBehaviour {

	public string terrainPath = "Terrains/";
	public string missionPath = "Missions/";
	public string terrainName = string.Empty;

	void Start ()
	{
		terrainName = Global.TerrainPrefabName;
		GameObject terrain = Instantiate (Resources.Load (terrainPath + terrainName)) as GameObject;
		terrain.transform.parent = transform;
	}

	void LoadMission ()
	{
		Instantiate (Resources.Load (missionPath + Global.SelectedMissionPrefabName));
	}
}
