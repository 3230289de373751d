using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The running session's tallies, kept in PlayerPrefs by save() so the menu scene can show them
/// after the match. As a component it is the battle summary panel: when shown it lists them.
/// </summary>
public class GlobalGameSession : MonoBehaviour {

	public static int my_Air_kills;
	public static int my_Ground_kills;
	public static int my_Naval_kills;
	public static int my_Assist_kills;
	public static int my_FriendlyKills;
	public static int my_Death;
	public static int my_Eject;
	public static int my_score;
	public static int my_victories;
	public static int my_completion_bonus;
	public static string player_destroyed_item_names = string.Empty;

	public static float gLoad;
	public static float gGain;

	public static bool isPrivateRoom;
	/// <summary>
	/// Set before a match that should end with the summary panel in the menu.
	/// </summary>
	public static bool displaySummaryPanel;
	/// <summary>
	/// Leaving the match returns to MultiplayerCampaign instead of MainUI.
	/// </summary>
	public static bool returnToCoopScene;

	const string keyPrefix = "GlobalGameSession_";

	public Text summaryText;

	void OnEnable() {
		if (summaryText) {
			summaryText.text = "Air kills: " + my_Air_kills
				+ "\nGround kills: " + my_Ground_kills
				+ "\nNaval kills: " + my_Naval_kills
				+ "\nAssists: " + my_Assist_kills
				+ "\nFriendly kills: " + my_FriendlyKills
				+ "\nDeaths: " + my_Death
				+ "\nEjections: " + my_Eject
				+ "\nVictories: " + my_victories
				+ "\nCompletion bonus: " + my_completion_bonus + " XP"
				+ "\nScore: " + my_score;
		}
	}

	/// <summary>
	/// Once the summary has been seen it is not shown again.
	/// </summary>
	void OnDisable() {
		if (displaySummaryPanel) {
			displaySummaryPanel = false;
			save();
		}
	}

	/// <summary>
	/// Clears the tallies at the start of a match; the summary and return flags are kept.
	/// </summary>
	public static void reset() {
		my_Air_kills = 0;
		my_Ground_kills = 0;
		my_Naval_kills = 0;
		my_Assist_kills = 0;
		my_FriendlyKills = 0;
		my_Death = 0;
		my_Eject = 0;
		my_score = 0;
		my_victories = 0;
		my_completion_bonus = 0;
		player_destroyed_item_names = string.Empty;
		gLoad = 0f;
		gGain = 0f;
	}

	public static void save() {
		PlayerPrefs.SetInt(keyPrefix + "my_Air_kills", my_Air_kills);
		PlayerPrefs.SetInt(keyPrefix + "my_Ground_kills", my_Ground_kills);
		PlayerPrefs.SetInt(keyPrefix + "my_Naval_kills", my_Naval_kills);
		PlayerPrefs.SetInt(keyPrefix + "my_Assist_kills", my_Assist_kills);
		PlayerPrefs.SetInt(keyPrefix + "my_FriendlyKills", my_FriendlyKills);
		PlayerPrefs.SetInt(keyPrefix + "my_Death", my_Death);
		PlayerPrefs.SetInt(keyPrefix + "my_Eject", my_Eject);
		PlayerPrefs.SetInt(keyPrefix + "my_score", my_score);
		PlayerPrefs.SetInt(keyPrefix + "my_victories", my_victories);
		PlayerPrefs.SetInt(keyPrefix + "my_completion_bonus", my_completion_bonus);
		PlayerPrefs.SetString(keyPrefix + "player_destroyed_item_names", player_destroyed_item_names);
		PlayerPrefs.SetFloat(keyPrefix + "gGain", gGain);
		PlayerPrefs.SetInt(keyPrefix + "isPrivateRoom", isPrivateRoom ? 1 : 0);
		PlayerPrefs.SetInt(keyPrefix + "displaySummaryPanel", displaySummaryPanel ? 1 : 0);
		PlayerPrefs.SetInt(keyPrefix + "returnToCoopScene", returnToCoopScene ? 1 : 0);
	}

	/// <summary>
	/// Reads back what save() wrote; with nothing saved every value is 0, empty or false.
	/// </summary>
	public static void load() {
		my_Air_kills = PlayerPrefs.GetInt(keyPrefix + "my_Air_kills");
		my_Ground_kills = PlayerPrefs.GetInt(keyPrefix + "my_Ground_kills");
		my_Naval_kills = PlayerPrefs.GetInt(keyPrefix + "my_Naval_kills");
		my_Assist_kills = PlayerPrefs.GetInt(keyPrefix + "my_Assist_kills");
		my_FriendlyKills = PlayerPrefs.GetInt(keyPrefix + "my_FriendlyKills");
		my_Death = PlayerPrefs.GetInt(keyPrefix + "my_Death");
		my_Eject = PlayerPrefs.GetInt(keyPrefix + "my_Eject");
		my_score = PlayerPrefs.GetInt(keyPrefix + "my_score");
		my_victories = PlayerPrefs.GetInt(keyPrefix + "my_victories");
		my_completion_bonus = PlayerPrefs.GetInt(keyPrefix + "my_completion_bonus");
		player_destroyed_item_names = PlayerPrefs.GetString(keyPrefix + "player_destroyed_item_names");
		gGain = PlayerPrefs.GetFloat(keyPrefix + "gGain");
		isPrivateRoom = PlayerPrefs.GetInt(keyPrefix + "isPrivateRoom") == 1;
		displaySummaryPanel = PlayerPrefs.GetInt(keyPrefix + "displaySummaryPanel") == 1;
		returnToCoopScene = PlayerPrefs.GetInt(keyPrefix + "returnToCoopScene") == 1;
	}
}
