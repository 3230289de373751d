/*
 * Holds the pilot's profile as static fields and moves it to and from VelnodexCloud. _LoadSettings
 * (through _ReadDataFromPrefs) fills every field from the store, and SaveSettings writes the same
 * keys back, optionally flagging a PlayFab upload. The five nations' stat blocks go through
 * ReadNation and WriteNation, which build each key from a nation prefix, so the key matches the
 * field name. The three wallet setters store one value at once, without a full save. GetTotalStats
 * derives total_victory_point from the loaded victories, so it gives a current sum only when
 * called after a load or a change.
 */
using UnityEngine;

/// <summary>
/// The pilot's profile: callsign and account, G tolerance, the career totals per nation and the
/// gold (G) and experience (XP, the silver medals) wallet. Everything is stored through
/// VelnodexCloud under the field's own name, the keys PlayfabSOLMENIXLib uploads and downloads.
/// </summary>
public class GlobalPilotProfile : MonoBehaviour {

	/// <summary>
	/// What a damagable unit counts as when it is destroyed.
	/// </summary>
	public enum UnitType {
		AIR,
		GND,
		NAVAL,
		BUILDING,
		BOMBER1,
		BOMBER2,
		BOMBER3,
		BOMBER4,
		AMOR0,
		AMOR1,
		AMOR2,
		AMOR3,
		AMOR4
	}

	/// <summary>
	/// Keep this default equal to the one _ReadDataFromPrefs passes to ReadString, or a fresh
	/// install and an unloaded profile will show different callsigns.
	/// </summary>
	public static string profileCallsign = "Guest";
	public static string profileEmail = string.Empty;
	/// <summary>
	/// Stored already encoded (GlobalSecurity.StringEnc), never in clear.
	/// </summary>
	public static string profilePassword = string.Empty;

	/// <summary>
	/// Same default as the HasKey fallback in _ReadDataFromPrefs; change both together.
	/// </summary>
	public static float profileMaxG = 4f;
	/// <summary>
	/// Added to the session's G gain each time the pilot pulls past his limit.
	/// </summary>
	public static float gGainFactor = 0.01f;

	/// <summary>
	/// Each nation has these nine counters in this order, stored as
	/// "&lt;nation&gt;_profile_&lt;stat&gt;"; a new stat needs a line in ReadNation, in WriteNation
	/// and in all ten calls to them.
	/// </summary>
	public static int usa_profile_AA_Kills;
	public static int usa_profile_AG_Kills;
	public static int usa_profile_NVAL_Kills;
	public static int usa_profile_Friendly_Kills;
	public static int usa_profile_total_points;
	public static int usa_profile_victory;
	public static int usa_profile_death;
	public static int usa_profile_ejection;
	public static int usa_profile_rescues;

	public static int british_profile_AA_Kills;
	public static int british_profile_AG_Kills;
	public static int british_profile_NVAL_Kills;
	public static int british_profile_Friendly_Kills;
	public static int british_profile_total_points;
	public static int british_profile_victory;
	public static int british_profile_death;
	public static int british_profile_ejection;
	public static int british_profile_rescues;

	public static int german_profile_AA_Kills;
	public static int german_profile_AG_Kills;
	public static int german_profile_NVAL_Kills;
	public static int german_profile_Friendly_Kills;
	public static int german_profile_total_points;
	public static int german_profile_victory;
	public static int german_profile_death;
	public static int german_profile_ejection;
	public static int german_profile_rescues;

	public static int japan_profile_AA_Kills;
	public static int japan_profile_AG_Kills;
	public static int japan_profile_NVAL_Kills;
	public static int japan_profile_Friendly_Kills;
	public static int japan_profile_total_points;
	public static int japan_profile_victory;
	public static int japan_profile_death;
	public static int japan_profile_ejection;
	public static int japan_profile_rescues;

	public static int russian_profile_AA_Kills;
	public static int russian_profile_AG_Kills;
	public static int russian_profile_NVAL_Kills;
	public static int russian_profile_Friendly_Kills;
	public static int russian_profile_total_points;
	public static int russian_profile_victory;
	public static int russian_profile_death;
	public static int russian_profile_ejection;
	public static int russian_profile_rescues;

	/// <summary>
	/// Victories of all nations together, computed by GetTotalStats.
	/// </summary>
	public static int total_victory_point;

	public static int player_goldMedal_amount;
	public static int player_silverMedal_amount;
	public static int player_gold_conversion_limit;

	/// <summary>
	/// These caps are neither saved nor read back by this class, so each run starts from the values
	/// written here.
	/// </summary>
	public static int player_goldMedal_amount_limit = 100000;
	public static int player_silverMedal_amount_limit = 10000000;
	public static int player_gold_conversion_limit_max = 5000;

	/// <summary>
	/// 1 G buys this many XP.
	/// </summary>
	public static int gold_silver_ratio = 100;
	/// <summary>
	/// This many XP make 1 G.
	/// </summary>
	public static int XP_G_ratio = 200;

	/// <summary>
	/// Writes the field and the store in one step, so the amount is kept even if SaveSettings is
	/// never called; no PlayFab upload is flagged here.
	/// </summary>
	public static void SetGoldAmount(int amount) {
		player_goldMedal_amount = amount;
		VelnodexCloud.SetInt("player_goldMedal_amount", amount);
	}

	public static void SetSilverAmount(int amount) {
		player_silverMedal_amount = amount;
		VelnodexCloud.SetInt("player_silverMedal_amount", amount);
	}

	public static void SetConvLimit(int limit) {
		player_gold_conversion_limit = limit;
		VelnodexCloud.SetInt("player_gold_conversion_limit", limit);
	}

	/// <summary>
	/// Not stored anywhere: call it after _LoadSettings or any victory change. Example: usa 3,
	/// german 2 and the rest 0 give 5.
	/// </summary>
	public static void GetTotalStats() {
		total_victory_point = usa_profile_victory + british_profile_victory + german_profile_victory
			+ japan_profile_victory + russian_profile_victory;
	}

	/// <summary>
	/// Only delegates, so both names load the same data.
	/// </summary>
	public static void _LoadSettings() {
		_ReadDataFromPrefs();
	}

	/// <summary>
	/// Reads every value from VelnodexCloud; a key that was never saved gives the default
	/// ("Guest", a max G of 4, zero elsewhere).
	/// </summary>
	public static void _ReadDataFromPrefs() {
		// HasKey is checked first, so a callsign saved as an empty string stays empty instead of
		// turning back into "Guest".
		profileCallsign = ReadString("profileCallsign", "Guest");
		profileEmail = ReadString("profileEmail", string.Empty);
		profilePassword = ReadString("profilePassword", string.Empty);
		// With no key the field gets 4 rather than whatever GetFloat would return for a missing
		// key.
		profileMaxG = VelnodexCloud.HasKey("profileMaxG") ? VelnodexCloud.GetFloat("profileMaxG") : 4f;

		// The ref arguments follow the parameter order of ReadNation; swapping two would load one
		// stat into another's field.
		ReadNation("usa", ref usa_profile_AA_Kills, ref usa_profile_AG_Kills, ref usa_profile_NVAL_Kills, ref usa_profile_Friendly_Kills,
			ref usa_profile_total_points, ref usa_profile_victory, ref usa_profile_death, ref usa_profile_ejection, ref usa_profile_rescues);
		ReadNation("british", ref british_profile_AA_Kills, ref british_profile_AG_Kills, ref british_profile_NVAL_Kills, ref british_profile_Friendly_Kills,
			ref british_profile_total_points, ref british_profile_victory, ref british_profile_death, ref british_profile_ejection, ref british_profile_rescues);
		ReadNation("german", ref german_profile_AA_Kills, ref german_profile_AG_Kills, ref german_profile_NVAL_Kills, ref german_profile_Friendly_Kills,
			ref german_profile_total_points, ref german_profile_victory, ref german_profile_death, ref german_profile_ejection, ref german_profile_rescues);
		ReadNation("japan", ref japan_profile_AA_Kills, ref japan_profile_AG_Kills, ref japan_profile_NVAL_Kills, ref japan_profile_Friendly_Kills,
			ref japan_profile_total_points, ref japan_profile_victory, ref japan_profile_death, ref japan_profile_ejection, ref japan_profile_rescues);
		ReadNation("russian", ref russian_profile_AA_Kills, ref russian_profile_AG_Kills, ref russian_profile_NVAL_Kills, ref russian_profile_Friendly_Kills,
			ref russian_profile_total_points, ref russian_profile_victory, ref russian_profile_death, ref russian_profile_ejection, ref russian_profile_rescues);

		// The wallet reads with a default of 0, so a new player starts with no G, no XP and a
		// conversion limit of 0.
		player_goldMedal_amount = VelnodexCloud.GetInt("player_goldMedal_amount", 0);
		player_silverMedal_amount = VelnodexCloud.GetInt("player_silverMedal_amount", 0);
		player_gold_conversion_limit = VelnodexCloud.GetInt("player_gold_conversion_limit", 0);
	}

	/// <summary>
	/// Writes every value to VelnodexCloud; with uploadToCloud the PlayFab copy is refreshed too
	/// (PlayfabSOLMENIXLib's quick upload, without the aircraft list).
	/// </summary>
	public static void SaveSettings(bool uploadToCloud) {
		// Uses the same keys _ReadDataFromPrefs reads; a renamed key here must be renamed there,
		// or the value is lost on the next load.
		VelnodexCloud.SetString("profileCallsign", profileCallsign);
		VelnodexCloud.SetString("profileEmail", profileEmail);
		VelnodexCloud.SetString("profilePassword", profilePassword);
		// Stored as a float, matching the GetFloat read.
		VelnodexCloud.SetFloat("profileMaxG", profileMaxG);

		// Argument order must match WriteNation's parameters, as with ReadNation on load.
		WriteNation("usa", usa_profile_AA_Kills, usa_profile_AG_Kills, usa_profile_NVAL_Kills, usa_profile_Friendly_Kills,
			usa_profile_total_points, usa_profile_victory, usa_profile_death, usa_profile_ejection, usa_profile_rescues);
		WriteNation("british", british_profile_AA_Kills, british_profile_AG_Kills, british_profile_NVAL_Kills, british_profile_Friendly_Kills,
			british_profile_total_points, british_profile_victory, british_profile_death, british_profile_ejection, british_profile_rescues);
		WriteNation("german", german_profile_AA_Kills, german_profile_AG_Kills, german_profile_NVAL_Kills, german_profile_Friendly_Kills,
			german_profile_total_points, german_profile_victory, german_profile_death, german_profile_ejection, german_profile_rescues);
		WriteNation("japan", japan_profile_AA_Kills, japan_profile_AG_Kills, japan_profile_NVAL_Kills, japan_profile_Friendly_Kills,
			japan_profile_total_points, japan_profile_victory, japan_profile_death, japan_profile_ejection, japan_profile_rescues);
		WriteNation("russian", russian_profile_AA_Kills, russian_profile_AG_Kills, russian_profile_NVAL_Kills, russian_profile_Friendly_Kills,
			russian_profile_total_points, russian_profile_victory, russian_profile_death, russian_profile_ejection, russian_profile_rescues);

		// Rewrites the wallet too, so values set through SetGoldAmount and the other setters are
		// written again here with whatever the fields hold now.
		VelnodexCloud.SetInt("player_goldMedal_amount", player_goldMedal_amount);
		VelnodexCloud.SetInt("player_silverMedal_amount", player_silverMedal_amount);
		VelnodexCloud.SetInt("player_gold_conversion_limit", player_gold_conversion_limit);

		// Only raises PlayfabSOLMENIXLib's flag; no upload happens inside this call, and without
		// the flag the values stay in VelnodexCloud alone.
		if (uploadToCloud) {
			PlayfabSOLMENIXLib._uploadAllData_fast = true;
		}
	}

	/// <summary>
	/// Returns defaultValue only when the key is absent, not when the stored string is empty.
	/// </summary>
	static string ReadString(string key, string defaultValue) {
		return VelnodexCloud.HasKey(key) ? VelnodexCloud.GetString(key) : defaultValue;
	}

	/// <summary>
	/// Builds each key from the prefix: "usa" gives "usa_profile_AA_Kills", the field's own name. A
	/// missing key reads as 0.
	/// </summary>
	static void ReadNation(string nation, ref int AA_Kills, ref int AG_Kills, ref int NVAL_Kills, ref int Friendly_Kills,
		ref int total_points, ref int victory, ref int death, ref int ejection, ref int rescues) {
		string p = nation + "_profile_";
		AA_Kills = VelnodexCloud.GetInt(p + "AA_Kills", 0);
		AG_Kills = VelnodexCloud.GetInt(p + "AG_Kills", 0);
		NVAL_Kills = VelnodexCloud.GetInt(p + "NVAL_Kills", 0);
		Friendly_Kills = VelnodexCloud.GetInt(p + "Friendly_Kills", 0);
		total_points = VelnodexCloud.GetInt(p + "total_points", 0);
		victory = VelnodexCloud.GetInt(p + "victory", 0);
		death = VelnodexCloud.GetInt(p + "death", 0);
		ejection = VelnodexCloud.GetInt(p + "ejection", 0);
		rescues = VelnodexCloud.GetInt(p + "rescues", 0);
	}

	/// <summary>
	/// Must build keys exactly as ReadNation does, or saved stats will not be found on the next
	/// load.
	/// </summary>
	static void WriteNation(string nation, int AA_Kills, int AG_Kills, int NVAL_Kills, int Friendly_Kills,
		int total_points, int victory, int death, int ejection, int rescues) {
		string p = nation + "_profile_";
		VelnodexCloud.SetInt(p + "AA_Kills", AA_Kills);
		VelnodexCloud.SetInt(p + "AG_Kills", AG_Kills);
		VelnodexCloud.SetInt(p + "NVAL_Kills", NVAL_Kills);
		VelnodexCloud.SetInt(p + "Friendly_Kills", Friendly_Kills);
		VelnodexCloud.SetInt(p + "total_points", total_points);
		VelnodexCloud.SetInt(p + "victory", victory);
		VelnodexCloud.SetInt(p + "death", death);
		VelnodexCloud.SetInt(p + "ejection", ejection);
		VelnodexCloud.SetInt(p + "rescues", rescues);
	}
}
