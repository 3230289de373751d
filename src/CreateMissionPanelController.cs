/*
 * Lets the player pick a mission from the MC_MissionInfo objects in the scene, shows it, and
 * starts it by writing its settings into static globals before loading the gameplay scene. Each
 * time the panel is enabled it gathers every mission object, then restores the saved choice by
 * name from PlayerPrefs or picks one at random. Saving and loading share one PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateMissionPanelController : MonoBehaviour 
{
	public Dropdown dropGameMode;
	public Dropdown dropMissionType;
	public Text missionName;
	public Text missionDesc;
	public Image missionImage;
	public MC_MissionInfo[] missionInfos;
	public MC_MissionInfo currentMissionInfo;

	void Awake()
	{
		// Hides the panel as soon as it wakes, so it starts closed.
		gameObject.SetActive(false);
	}

	void Start()
	{
		GlobalPilotProfile._LoadSettings();
	}

	void OnEnable()
	{
		missionInfos = FindObjectsOfType<MC_MissionInfo>();
		if (PlayerPrefs.HasKey("CreateMissionPanelController_save"))
			LoadMissionSelected();
		else
			currentMissionInfo = missionInfos[Random.Range(0,missionInfos.Length)];
	}
	
	public void StartMission()
	{
		if (currentMissionInfo)
		{
			string aircraft_name = currentMissionInfo.main_player_equipment.ToString();
			
			// An unowned aircraft blocks the mission only if it has a gold or XP price; with both
			// prices at zero the mission still starts.
			if (!AircraftLockUnlock.Is_Item_Purchased(aircraft_name))
			{
				int price_gold = AircraftLockUnlock.GetItemPrice_Gold(aircraft_name);
				int price_xp   = AircraftLockUnlock.GetItemPrice_XP(aircraft_name);
				
				if (price_gold > 0 || price_xp > 0)
				{
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You need to own: " + AircraftLockUnlock.GetPlayerDisplayName(aircraft_name) + " to be able to play this mission!");
					SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
					return;						
				}					
			}
			
			PhotonNetwork.Disconnect();
		
			// Index 0 means Hard and 1 means Realistic; any other index keeps the previous
			// gameDiffMode, which is still copied into gameDifficultySelector below.
			if (dropGameMode.value == 0)
			{
				GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
				GlobalGamePlayInterface.ApplyHardMode();
			}
			else if (dropGameMode.value == 1)
			{
				GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
				GlobalGamePlayInterface.ApplyRealisticMode();
			}

			Global.onlineMode 				= Global.OnlineMode.Campaign;
			
			Global.playOnlineMode         	= true;
			
			Global.SelectedMissionPrefabName= currentMissionInfo.mission_name;
			Global.TerrainPrefabName		= currentMissionInfo.map.ToString();
			
			Global.PlayerAircraftType		= currentMissionInfo.player_type.ToString();
			Global.PlayerAircraftName		= AircraftLockUnlock.GetPlayerPrefabName(aircraft_name);
			Global.playerSide				= currentMissionInfo.player_team_id;
			
			Global.loadoutConfigID			= currentMissionInfo.player_loadout_id;
			UpgradableEngine._upgradeIndex  = currentMissionInfo.player_engine_id;
			
			Global.gameDifficultySelector	= GlobalGamePlayInterface.gameDiffMode.ToString();
			
			LoadoutPanelManager.strAircraftDisplayPrefabName	= AircraftLockUnlock.GetPlayerDisplayPathString(aircraft_name);
			// The loadout screen is skipped because the loadout and engine come from the mission's
			// own ids.
			LoadoutPanelManager.bypass_loadout_manager			= true;
			LoadoutPanelManager.vehicleCode						= aircraft_name;
			
			GlobalDifficulty.startHour		= currentMissionInfo.start_hour;
			GlobalDifficulty.startMin		= currentMissionInfo.start_min;
			
			GlobalGameSession.returnToCoopScene = true;
			
			Debug.Log("Loading MainGamePlay scene.........");
			
			Application.LoadLevel("MainGamePlay");
		}
	}

	void Update()
	{
		if (currentMissionInfo)
		{
			// Refreshed every frame, so a new selection appears without an explicit update call.
			missionName.text = currentMissionInfo.name;
			missionDesc.text = currentMissionInfo.description;
			missionImage.sprite = currentMissionInfo.image;
		}
	}

	public void SaveMissionSelected()
	{
		PlayerPrefs.SetString("CreateMissionPanelController_save", currentMissionInfo.name);
	}

	public void LoadMissionSelected()
	{
		if (PlayerPrefs.HasKey("CreateMissionPanelController_save"))
		{
			string str = PlayerPrefs.GetString("CreateMissionPanelController_save");
			foreach (MC_MissionInfo mis in missionInfos)
			{
				// With duplicate names the last match wins; no match leaves the current selection
				// as it was.
				if (mis.name == str)
				{
					currentMissionInfo = mis;
				}
			}
		}
	}
}
