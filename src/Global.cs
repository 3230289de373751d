using UnityEngine;

/// <summary>
/// The current match's choices (set by the menus before MainGamePlay loads) and the game
/// constants read by the weapons and the radar.
/// </summary>
public class Global : MonoBehaviour {

	public enum OnlineMode {
		Offline,
		Survival,
		Campaign
	}

	public enum GameMode {
		CLIENT,
		SERVER
	}

	public static GlobalDist.GameTitle gameTitle = GlobalDist.GameTitle.WW2;
	/// <summary>
	/// Needs at least 3 characters: the Photon versions use its first three.
	/// </summary>
	public static string gameVersion = "1.0.0";
	public static GameMode gameMode = GameMode.CLIENT;

	public static OnlineMode onlineMode = OnlineMode.Offline;
	public static bool playOnlineMode;
	public static string PreviousSceneName = string.Empty;

	public static string PlayerAircraftName = string.Empty;
	public static string PlayerAircraftType = string.Empty;
	public static int PlayerAircraftTierLevel;
	/// <summary>
	/// 1 is Allies (blue), 2 is Axis (red).
	/// </summary>
	public static int playerSide = 1;
	public static string TerrainPrefabName = string.Empty;
	public static string SelectedMissionPrefabName = string.Empty;
	public static int loadoutConfigID;
	/// <summary>
	/// The difficulty's name, e.g. "Easy" (GlobalGamePlayInterface.gameDiffMode.ToString()).
	/// </summary>
	public static string gameDifficultySelector = string.Empty;

	// Game constants
	public static float bulletVelocity = 850f;					// m/s, for lead and range calculations
	public static float maxHeatSeekLockAngle = 30f;				// degrees off the seeker's axis
	public static float SemiActiveRadarMissileMalRatio = 10f;	// chance of a failed lock, percent 0..100
	public static float radarTerrainInterferenceDist = 500f;	// m past the target that still blocks the radar
	public static float spawnGraceDamageTime = 5f;				// s a new unit takes no damage

	/// <summary>
	/// Title and the first three characters of the version, e.g. "WW2_1.0".
	/// </summary>
	public static string shortGameVersion() {
		return gameTitle.ToString() + "_" + gameVersion.Substring(0, 3);
	}

	/// <summary>
	/// The Photon game version: players meet only those with the same string. Survival rooms are
	/// split by terrain and difficulty, in the format NetworkStats counts players with, e.g.
	/// "WW2_1.0_pub_mode_Survival_Terrain_Midway_Hard". Campaign rooms of every mission and
	/// difficulty share one list, so that part stops at the online mode.
	/// </summary>
	public static string composeGameVersion() {
		string version = shortGameVersion() + "_" + GlobalNetwork.NetworkCode.ToLower() + "_" + onlineMode;
		if (onlineMode == OnlineMode.Campaign)
			return version;
		return version + "_" + TerrainPrefabName + "_" + GlobalGamePlayInterface.gameDiffMode.ToString();
	}

	/// <summary>
	/// Sets every camera mount to follow in FixedUpdate (true, smoothed with the physics) or in
	/// Update (false).
	/// </summary>
	public static void tailCamMountDelayMode(bool delayMode) {
		foreach (CameraMountScript mount in FindObjectsOfType<CameraMountScript>()) {
			mount.delayMode = delayMode;
		}
	}
}
