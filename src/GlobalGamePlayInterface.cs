using UnityEngine;

/// <summary>
/// The hangar's choices for the next match: difficulty, the chosen vehicle and the terrains it
/// can fly on. The component in the menu receives "StartGamePlay" to join a squadron's game.
/// </summary>
public class GlobalGamePlayInterface : MonoBehaviour {

	/// <summary>
	/// Easy is 0; Hard (1) and Realistic (2) are the numbers unit game invitations carry.
	/// </summary>
	public enum GameDiffMode {
		Easy,
		Hard,
		Realistic,
		Arcade,
		FPS,
		None
	}

	public static GameDiffMode gameDiffMode = GameDiffMode.Hard;

	/// <summary>
	/// Null until the chosen vehicle's terrains are known.
	/// </summary>
	public static TerrainLib.TerrainID[] compatibleTerrains;

	public static AircraftInfo.AircraftType playerAircraftType = AircraftInfo.AircraftType.land_fighter;
	public static string playerPrefabName = string.Empty;

	/// <summary>
	/// Easy: the forgiving flight model and no black-out.
	/// </summary>
	public static void ApplyEasyMode() {
		gameDiffMode = GameDiffMode.Easy;
		GlobalInput.easyFlightModel = true;
		GlobalNetwork.isNoBlackOut = true;
		GlobalNetwork.isNoOutsideView = false;
	}

	public static void ApplyHardMode() {
		gameDiffMode = GameDiffMode.Hard;
		GlobalInput.easyFlightModel = false;
		GlobalNetwork.isNoBlackOut = false;
		GlobalNetwork.isNoOutsideView = false;
	}

	/// <summary>
	/// Realistic: cockpit view only, so the gyro gunsight computes its lead.
	/// </summary>
	public static void ApplyRealisticMode() {
		gameDiffMode = GameDiffMode.Realistic;
		GlobalInput.easyFlightModel = false;
		GlobalNetwork.isNoBlackOut = false;
		GlobalNetwork.isNoOutsideView = true;
	}

	/// <summary>
	/// Joins a squadron game invitation: the caller has set the terrain, mission, side and the
	/// room to join; mode 2 plays Realistic, any other Hard. The vehicle is picked in the game.
	/// </summary>
	void StartGamePlay(int mode) {
		if (mode == 2)
			ApplyRealisticMode();
		else
			ApplyHardMode();

		Global.PlayerAircraftName = playerPrefabName;
		Global.PlayerAircraftType = playerAircraftType.ToString();
		Global.onlineMode = Global.OnlineMode.Survival;
		Global.playOnlineMode = true;
		Global.gameDifficultySelector = gameDiffMode.ToString();

		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.returnToCoopScene = false;
		GlobalGameSession.save();

		Application.LoadLevel("MainGamePlay");
	}
}
