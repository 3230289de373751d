/*
 * Runs the loadout screen shown before spawning: it shows the vehicle, skin and armament names
 * that ShopManager.ItemClicked writes into the static fields, and lets the player set fuel load
 * and gun convergence. Both sliders are saved per vehicle under keys built from vehicleCode, so
 * vehicleCode must be set before the Load methods run. btnProceed_Clicked checks the choice
 * against the Photon room, commits the values, swaps to the spawn canvas and turns this object
 * off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using ExitGames.Client.Photon;
using UnityEngine.UI;
using System;

public class LoadoutPanelManager : MonoBehaviour {
	public static string skinDesc;
	public static string loadoutDesc;
	public static string vehicleDescName;
	public static string vehicleCode;
	public static string strAircraftDisplayPrefabName;

	public HangarManager hangarManager;
	public ShopManager hangarPanel;
	public GameObject MenuCanvas;
	public GameObject SpawnCanvas;
	public GameObject unclickablePanel;
	public Button btnChange;
	public Button btnSkin;
	public Text txtVehicleName;
	public Text txtArmamentName;
	public Text txtSkinName;
	public Text txtGunConv;

	public static bool allowFuelConfig = true;
	public static bool allowGunConvConfig = true;
	public Slider sldFuelLoad;
	public Slider sldGunConv;
	public ShowSliderValue showValue_FuelLoad;
	public ShowSliderValue showValue_GunConv;
	public static bool bypass_loadout_manager = false;
	public static bool immediateSpawn = false;

	public GameObject fuelLoadGroup;

	string fuelLoadKey;
	string gunConvKey;
	int room_tier_level;
	
	void Start()
	{
		// The slider holds distance divided by ten, and its top goes one step past the parallel
		// distance: if convDistParalle were 500, the maximum is 51, and 51 × 10 = 510 exceeds 500,
		// which Update shows as " Parallel".
		sldGunConv.maxValue = (SimGunConvergence.convDistParalle + 10f) / 10.0f;
		LoadGunConvSettings ();
	}

	public bool forceShowHangarFirst = false;
	void OnEnable () {
		if (allowGunConvConfig) {
			sldGunConv.transform.parent.gameObject.SetActive (true);
		} else {
			sldGunConv.transform.parent.gameObject.SetActive (false);
		}
		LoadFuelSetting ();
		LoadGunConvSettings ();

		if (Application.loadedLevelName.ToLower ().Contains ("mainui")) {
			btnChange.gameObject.SetActive (false);
			btnSkin.gameObject.SetActive (true);
		} else {
			if (forceShowHangarFirst) {
				forceShowHangarFirst = false;
				hangarPanel.gameObject.SetActive(true);
			}

			// With no aircraft chosen, the hangar opens and immediateSpawn makes Proceed spawn at
			// once; otherwise the last shown model is loaded again through ItemClicked.
			if(Global.PlayerAircraftName == string.Empty)	{
				immediateSpawn = true;
				hangarPanel.gameObject.SetActive(true);
			} else {
				btnChange.gameObject.SetActive (true);
				hangarPanel.ItemClicked (strAircraftDisplayPrefabName);
			}
		}

		// Bypass skips the screen only in gameplay scenes; in the main UI the screen still waits
		// for the player.
		if(bypass_loadout_manager && ! Application.loadedLevelName.ToLower().Contains("mainui")) {
			btnProceed_Clicked();
		}
	}

	void OnDisable () {
		// In gameplay the preview model is destroyed on close; ItemClicked makes a new one when
		// the screen reopens.
		if (! Application.loadedLevelName.ToLower ().Contains ("mainui") && hangarPanel.displayPrefab != null) {
			Destroy(hangarPanel.displayPrefab.gameObject);
		}

		if (MenuCanvas != null) {
			if (MenuCanvas.activeSelf == false) {
				unclickablePanel.SetActive (false);
			}
		}
   }

	// Update is called once per frame
	void Update () {
		txtArmamentName.text = loadoutDesc;
		txtVehicleName.text = vehicleDescName;
		txtSkinName.text = skinDesc;

		if (allowFuelConfig) {
			fuelLoadGroup.SetActive (true);
		} else {
			fuelLoadGroup.SetActive (false);
		}

		if (allowGunConvConfig) {
			sldGunConv.transform.parent.gameObject.SetActive (true);
			// The label is overwritten only when the value passes the parallel distance.
			if (sldGunConv.value * 10 > SimGunConvergence.convDistParalle) {
				txtGunConv.text = " Parallel";
			}
		} else {
			sldGunConv.transform.parent.gameObject.SetActive (false);
		}
	}

	public void LoadGunConvSettings() {
		// The key is per vehicle, so vehicleCode "12" gives "12_gunHar"; with no saved value the
		// default distance is used, divided by ten to fit the slider.
		gunConvKey = vehicleCode + "_gunHar";

		if (PlayerPrefs.HasKey (gunConvKey)) {
			sldGunConv.value = PlayerPrefs.GetFloat(gunConvKey);
		} else {
			sldGunConv.value = SimGunConvergence.default_convergenceDistance_m / 10.0f;
		}

		Debug.Log ("Load Gun Conv: " + gunConvKey + " => " + sldGunConv.value);
		if (showValue_GunConv) {
			showValue_GunConv.UpdateLabelRaw (sldGunConv.value);
		}
		// A slider value of 30 becomes a convergence of 300 m.
		SimGunConvergence.convergenceDistance_m = sldGunConv.value * 10;
	}

	public void LoadFuelSetting () {
		fuelLoadKey = vehicleCode + "_fuelload";

		// With no saved value the slider keeps its current position; saved values above 1 are cut
		// to 1.
		if (PlayerPrefs.HasKey (fuelLoadKey)) {
			sldFuelLoad.value = PlayerPrefs.GetFloat(fuelLoadKey);

			if(sldFuelLoad.value > 1.0f) {
				sldFuelLoad.value = 1.0f;
			}
		}

		if (showValue_FuelLoad) {
			showValue_FuelLoad.UpdateLabel (sldFuelLoad.value);
		}

		GlobalDifficulty.fuelLoad = sldFuelLoad.value;
	}

  	public void btnProceed_Clicked() {
		// When bypassed, the slider values are neither applied nor saved and no room checks run,
		// but the canvases still switch below.
		if (! bypass_loadout_manager) {
			GlobalDifficulty.fuelLoad = sldFuelLoad.value;
			SimGunConvergence.convergenceDistance_m = sldGunConv.value * 10;
			PlayerPrefs.SetFloat(fuelLoadKey, sldFuelLoad.value);
			PlayerPrefs.SetFloat(gunConvKey, sldGunConv.value);
			
			if(! Application.loadedLevelName.ToLower().Contains( "mainui" ) && PhotonNetwork.room != null) {	// if game play
				if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Arcade) {
					// The room name must hold an integer after its first underscore, so "x_3_y"
					// gives tier 3; a name without one makes Split or int.Parse throw. A tier-5
					// item passes in a tier-4 room (5 − 4 = 1) but is refused in a tier-3 room.
					room_tier_level = int.Parse(PhotonNetwork.room.name.Split('_')[1]);

					if (Global.PlayerAircraftTierLevel - room_tier_level > 1) {
						SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Selected item tier-level is too high for this room.\nPlease select a lower tier item to respawn.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						
						return;
					}
				} else {
					// If no AircraftInfo is found in the scene, the terrain check is skipped.
					AircraftInfo ai = GameObject.FindObjectOfType<AircraftInfo>();

					if(ai) {
						bool found = false;
						for(int i = 0; i < ai.compatibleTerrains.Length; i++) {
							if(ai.compatibleTerrains[i].ToString() == Global.TerrainPrefabName) {
								found = true;
							}
						}

						if(! found) {
							SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
							SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Selected item is not available for this map.\nPlease select a different item.");
							SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

							return ;
						}
					}

					if(PhotonNetwork.room != null) {
						// Room properties overwrite the shared skin lists only when present and
						// non-empty; entries are dot-separated.
						ExitGames.Client.Photon.Hashtable chParam = PhotonNetwork.room.CustomProperties;

						string str = string.Empty;
						str = (string)(chParam["global_prohibit_skin_names"]);
						if(str != null && str != string.Empty) {
							TerrainButtonManager.global_prohibit_skin_names = str.Split('.');
						}
						
						str = (string)(chParam["global_allow_skin_names"]);
						if(str != null && str != string.Empty) {
							TerrainButtonManager.global_allow_skin_names = str.Split('.');
						}
					}

					// A result of 0 refuses the skin; any other result accepts it.
					if(TerrainButtonManager.check_skin_name(skinDesc, TerrainButtonManager.global_prohibit_skin_names, TerrainButtonManager.global_allow_skin_names) == 0) {
						SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
						SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Selected skin is not available for this map.\nPlease select a different skin.");
						SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
						
						return ;
					}

					UpgradableSkin[] swp = FindObjectsOfType(typeof(UpgradableSkin)) as UpgradableSkin[];
					
					foreach (UpgradableSkin s in swp) {
						if (s != null) {
							if (s.isLobbyMode) {
								s.ConfirmSkinSelect();
							}
						}
					}
				}
			} else {
				// Outside multiplayer gameplay, skins are confirmed with no tier, terrain or skin
				// checks.
				UpgradableSkin[] swp = FindObjectsOfType(typeof(UpgradableSkin)) as UpgradableSkin[];
				
				foreach (UpgradableSkin s in swp) {
					if (s != null) {
						if (s.isLobbyMode) {
							s.ConfirmSkinSelect();
						}
					}
				}
			}
		}

		if (MenuCanvas) {
			MenuCanvas.SetActive(false);
		}
		
		if (SpawnCanvas) {
			SpawnCanvas.SetActive(true);
		}

		// immediateSpawn is cleared before respawning so a later Proceed does not spawn again.
		if (immediateSpawn) {
			immediateSpawn = false;
			FindObjectOfType<MenuMapSpawnPanelController>().btnRespawn(0);
			HUDHightLightScript.isActive = true;
			GunsightController.isActive = true;
			PlayableGunnerManager.showGunRectile = true;
		}

		// Under restricted air power the hangar flags are reset, so its next opening blocks air
		// and allows land and sea.
		if (HangarManager.restrictAirpower) {
			hangarManager.allowAIRPanelActivate = false;
			hangarManager.allowLNDPanelActivate = true;
			hangarManager.allowSEAPanelActivate = true;
			hangarManager.byPassRestrictAirpower = false;
		}

		// deactivate loadout manager object
		gameObject.SetActive (false);
	}

	public void btnChange_Clicked() {
		hangarPanel.gameObject.SetActive (true);
	}

	public void btnSwithSkin_Clicked() {
		// Acts only on lobby-mode UpgradableSkin objects in the scene.
		UpgradableSkin[] swp = FindObjectsOfType(typeof(UpgradableSkin)) as UpgradableSkin[];
		foreach (UpgradableSkin s in swp) {
			if (s != null) {
				if(s.isLobbyMode) {
					s.SwitchSkin();
				}
			}
		}
	}
}
