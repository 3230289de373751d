/*
 * Switches the hangar between its air, land and sea panel groups and remembers the last opened
 * group in PlayerPrefs. OnEnable shows the return button only in the "MainUI" scene, then sets the
 * allow flags from the Photon room, the air-power restriction and the game mode, and opens a group
 * through the activate methods. Each activate method hides every group before showing its own. The
 * flags are public, so LoadoutPanelManager resets them after Proceed. OnDisable broadcasts to the
 * parent's hierarchy so any component with LoadGunConvSettings or LoadFuelSetting reloads from
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class HangarManager : MonoBehaviour {
	public Button btnAIR;
	public Button btnLAND;
	public Button btnReturn;
	public GameObject[] air_panels;
	public GameObject[] land_panels;
	public GameObject[] sea_panels;

	/// <summary>
	/// PlayerPrefs key for the last opened group: 0 for air, 1 for land.
	/// </summary>
	public static string key = "HangarManagerPANEL";
	public static bool restrictAirpower = false;
	public bool byPassRestrictAirpower = false;
	public bool allowAIRPanelActivate = true;
	public bool allowLNDPanelActivate = true;
	public bool allowSEAPanelActivate = true;

	void OnEnable() {
		btnLAND.gameObject.SetActive (true);
		btnAIR.gameObject.SetActive (true);

		if (Application.loadedLevelName != "MainUI") {	// if game play
			btnReturn.gameObject.SetActive(false);
		} else {
			btnReturn.gameObject.SetActive(true);
		}

		// Outside a room the method returns here, leaving the flags and the visible panels as they
		// were.
		if(PhotonNetwork.room != null) {	// applicable to only multi-player mode
			allowLNDPanelActivate = false;
			allowAIRPanelActivate = false;
			allowSEAPanelActivate = false;
			
			// With air power restricted and not bypassed, only land may open; air and sea stay
			// blocked.
			if(restrictAirpower && ! byPassRestrictAirpower) {
				allowLNDPanelActivate = true;
				activate_LAND_PANELs();

				return ;
			}
		} else {
			return ;
		}

		// Sea stays blocked from here on because it was cleared above.
		allowLNDPanelActivate = true;
		allowAIRPanelActivate = true;
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Arcade) {
			string roomName = PhotonNetwork.room.name.ToLower();

			// In arcade rooms whose lowercased name contains "tank" or "naval", no group is
			// switched on.
			if(roomName.Contains("tank"))	return ; // just remain blank, no activate panel
			if(roomName.Contains("naval"))	return ;

			allowLNDPanelActivate = false;
			allowSEAPanelActivate = false;
			allowAIRPanelActivate = true;
			activate_AIR_PANELs();
			return ;
		}

		if (PlayerPrefs.HasKey (key) == false) {
			activate_AIR_PANELs();
			return ;
		}

		int pageIndex = PlayerPrefs.GetInt(key);

		// A stored index other than 0 or 1 matches no case, so no panel is switched on.
		switch (pageIndex) {
		case 0:
			activate_AIR_PANELs();
			break;
		case 1:
			activate_LAND_PANELs();
			break;
		}

		return ;
	}

	public void OnDisable() {
		transform.parent.BroadcastMessage ("LoadGunConvSettings", SendMessageOptions.DontRequireReceiver);
		transform.parent.BroadcastMessage ("LoadFuelSetting", SendMessageOptions.DontRequireReceiver);
	}
	
	public void activate_AIR_PANELs() {
		// A blocked group raises a message box up the hierarchy instead of switching, and the
		// saved index is left unchanged.
		if (! allowAIRPanelActivate) {
			// prompt that not available
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, GlobalLanguage.get_String(GlobalLanguage.KeyPharses.EQUIPMENT_TYPE_NOT_AVAILABLE));
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

			return ;
		}

		PlayerPrefs.SetInt(key, 0);
		
		deactivate_ALL ();
		foreach (GameObject panel in air_panels) {
			panel.SetActive(true);
		}
	}
	
	public void activate_LAND_PANELs() {
		if (! allowLNDPanelActivate) {
			// prompt that not available
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, GlobalLanguage.get_String(GlobalLanguage.KeyPharses.EQUIPMENT_TYPE_NOT_AVAILABLE));
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			
			return ;
		}
		
		PlayerPrefs.SetInt (key, 1);

		deactivate_ALL ();
		foreach (GameObject panel in land_panels) {
			panel.SetActive(true);
		}
	}

	void deactivate_ALL() {
		foreach (GameObject panel in air_panels) {
			panel.SetActive(false);
		}

		foreach (GameObject panel in land_panels) {
			panel.SetActive(false);
		}
		
		foreach (GameObject panel in sea_panels) {
			panel.SetActive(false);
		}
	}
}
