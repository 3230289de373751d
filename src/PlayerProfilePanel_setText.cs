/*
 * Fills the pilot profile panel with the callsign, the best G value and seven counters for each of
 * five nations, all read from GlobalPilotProfile's static fields after its settings are reloaded.
 * SlowUpdate does the filling; it runs whenever the panel is enabled and once more two seconds
 * after Start. Separately, Update swaps the login, logout and create-account buttons every frame,
 * depending on whether credentials are saved locally.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 618

public class PlayerProfilePanel_setText : MonoBehaviour
{
	/// <summary>
	/// Update sets their visibility every frame, so setting them active elsewhere is undone on the
	/// next frame.
	/// </summary>
	public Button btnLogin;
	public Button btnLogout;
	public Button btnCreateSOLMENIXAccount;

	/// <summary>
	/// An InputField that SlowUpdate overwrites with the stored callsign, so any text left in it is
	/// replaced on each refresh.
	/// </summary>
	public InputField callSignText;
	public Text maxGText;

	// player id
	public Text playerID;

	// USA
	public Text usa_AA_Kills_Text;
	public Text usa_Friendly_Kills_Text;
	public Text usa_Naval_Kills_Text;
	public Text usa_AG_Kills_Text;
	public Text usa_death_Text;
	public Text usa_ejection_Text;
	public Text usa_victory_Text;

	// British
	public Text british_AA_Kills_Text;
	public Text british_Friendly_Kills_Text;
	public Text british_Naval_Kills_Text;
	public Text british_AG_Kills_Text;
	public Text british_death_Text;
	public Text british_ejection_Text;
	public Text british_victory_Text;

	// German
	public Text german_AA_Kills_Text;
	public Text german_Friendly_Kills_Text;
	public Text german_Naval_Kills_Text;
	public Text german_AG_Kills_Text;
	public Text german_death_Text;
	public Text german_ejection_Text;
	public Text german_victory_Text;

	// Japan
	public Text japan_AA_Kills_Text;
	public Text japan_Friendly_Kills_Text;
	public Text japan_Naval_Kills_Text;
	public Text japan_AG_Kills_Text;
	public Text japan_death_Text;
	public Text japan_ejection_Text;
	public Text japan_victory_Text;

	// Soviet
	public Text SOVIET_AA_Kills_Text;
	public Text SOVIET_Friendly_Kills_Text;
	public Text SOVIET_Naval_Kills_Text;
	public Text SOVIET_AG_Kills_Text;
	public Text SOVIET_death_Text;
	public Text SOVIET_ejection_Text;
	public Text SOVIET_victory_Text;


	public GameObject tutorial;

	// leaderboard scripts
	public LeaderboardPanelController leaderboardPanelController;


	void Start() {
		// A delayed second refresh. When the panel starts enabled, OnEnable has already run
		// SlowUpdate once before Start, so the fields are filled twice.
		Invoke ("SlowUpdate", 2.0f);
	}

	public void ProfileTextSet() {
	}


	/// <summary>
	/// Refreshes at once every time the panel is shown, so counts that changed while it was hidden
	/// appear immediately.
	/// </summary>
	void OnEnable ()	{
		SlowUpdate ();
	}	

	void Update() {
		// With saved credentials only Logout is shown; without them Login and Create account are
		// shown and Logout is hidden.
		if (LoginSOLMENIXAccountPanelController.IsSavedEmailPasswordLocally ()) {
			btnLogin.gameObject.SetActive (false);
			btnLogout.gameObject.SetActive (true);
			btnCreateSOLMENIXAccount.gameObject.SetActive (false);
		} else {
			btnLogin.gameObject.SetActive (true);
			btnLogout.gameObject.SetActive (false);
			btnCreateSOLMENIXAccount.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Public so other code can ask for a refresh; each call runs _LoadSettings again before it
	/// writes any label.
	/// </summary>
	public void SlowUpdate ()
	{
		// calling profile manager to load settings.
		GlobalPilotProfile._LoadSettings ();

		// setting text fields
		callSignText.text = GlobalPilotProfile.profileCallsign;
		// Two decimals, rounded: a stored 7.5 shows as "Max G: 7.50" and 9.126 as "Max G: 9.13".
		maxGText.text = string.Format ("Max G: {0:0.00}", GlobalPilotProfile.profileMaxG);


		// usa text
		usa_AA_Kills_Text.text = GlobalPilotProfile.usa_profile_AA_Kills.ToString ();
		// Each nation block writes the same seven counters in the same order, each with plain
		// ToString; the Naval label reads the NVAL field.
		usa_Friendly_Kills_Text.text = GlobalPilotProfile.usa_profile_Friendly_Kills.ToString ();
		usa_Naval_Kills_Text.text = GlobalPilotProfile.usa_profile_NVAL_Kills.ToString ();
		usa_AG_Kills_Text.text = GlobalPilotProfile.usa_profile_AG_Kills.ToString ();
		usa_death_Text.text = GlobalPilotProfile.usa_profile_death.ToString ();
		usa_ejection_Text.text = GlobalPilotProfile.usa_profile_ejection.ToString ();
		usa_victory_Text.text = GlobalPilotProfile.usa_profile_victory.ToString ();

		// british text
		british_AA_Kills_Text.text = GlobalPilotProfile.british_profile_AA_Kills.ToString ();
		british_Friendly_Kills_Text.text = GlobalPilotProfile.british_profile_Friendly_Kills.ToString ();
		british_Naval_Kills_Text.text = GlobalPilotProfile.british_profile_NVAL_Kills.ToString ();
		british_AG_Kills_Text.text = GlobalPilotProfile.british_profile_AG_Kills.ToString ();
		british_death_Text.text = GlobalPilotProfile.british_profile_death.ToString ();
		british_ejection_Text.text = GlobalPilotProfile.british_profile_ejection.ToString ();
		british_victory_Text.text = GlobalPilotProfile.british_profile_victory.ToString ();

		// german text
		german_AA_Kills_Text.text = GlobalPilotProfile.german_profile_AA_Kills.ToString ();
		german_Friendly_Kills_Text.text = GlobalPilotProfile.german_profile_Friendly_Kills.ToString ();
		german_Naval_Kills_Text.text = GlobalPilotProfile.german_profile_NVAL_Kills.ToString ();
		german_AG_Kills_Text.text = GlobalPilotProfile.german_profile_AG_Kills.ToString ();
		german_death_Text.text = GlobalPilotProfile.german_profile_death.ToString ();
		german_ejection_Text.text = GlobalPilotProfile.german_profile_ejection.ToString ();
		german_victory_Text.text = GlobalPilotProfile.german_profile_victory.ToString ();

		// japan text
		japan_AA_Kills_Text.text = GlobalPilotProfile.japan_profile_AA_Kills.ToString ();
		japan_Friendly_Kills_Text.text = GlobalPilotProfile.japan_profile_Friendly_Kills.ToString ();
		japan_Naval_Kills_Text.text = GlobalPilotProfile.japan_profile_NVAL_Kills.ToString ();
		japan_AG_Kills_Text.text = GlobalPilotProfile.japan_profile_AG_Kills.ToString ();
		japan_death_Text.text = GlobalPilotProfile.japan_profile_death.ToString ();
		japan_ejection_Text.text = GlobalPilotProfile.japan_profile_ejection.ToString ();
		japan_victory_Text.text = GlobalPilotProfile.japan_profile_victory.ToString ();

		// soviet text
		SOVIET_AA_Kills_Text.text = GlobalPilotProfile.russian_profile_AA_Kills.ToString ();
		// The Soviet labels are the only group whose source fields use a different prefix,
		// russian_.
		SOVIET_Friendly_Kills_Text.text = GlobalPilotProfile.russian_profile_Friendly_Kills.ToString ();
		SOVIET_Naval_Kills_Text.text = GlobalPilotProfile.russian_profile_NVAL_Kills.ToString ();
		SOVIET_AG_Kills_Text.text = GlobalPilotProfile.russian_profile_AG_Kills.ToString ();
		SOVIET_death_Text.text = GlobalPilotProfile.russian_profile_death.ToString ();
		SOVIET_ejection_Text.text = GlobalPilotProfile.russian_profile_ejection.ToString ();
		SOVIET_victory_Text.text = GlobalPilotProfile.russian_profile_victory.ToString ();
	}




}
