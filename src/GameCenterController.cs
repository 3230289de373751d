using UnityEngine;

/// <summary>
/// The player's game-service ID (Google Play Games or Game Center), kept in the cloud save.
/// </summary>
public class GameCenterController : MonoBehaviour {

	public static string playerID = string.Empty;
	/// <summary>
	/// Set after a purchase so the game data is saved without waiting.
	/// </summary>
	public static bool force_save_data;

	public static void SavePlayerID(string id) {
		playerID = id;
		VelnodexCloud.SetString("playerID", id);
	}

	/// <summary>
	/// The saved ID, or an empty string when none was ever saved.
	/// </summary>
	public static string LoadPlayerID() {
		if (VelnodexCloud.HasKey("playerID")) {
			playerID = VelnodexCloud.GetString("playerID");
		}
		return playerID;
	}
}
