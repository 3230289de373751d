/*
 * Starts one of five fixed training missions. Each Start_ method picks a nation flag and shop
 * aircraft, then writes the aircraft prefab and type, player side, terrain and mission path into
 * the static Global settings. It then applies easy mode and calls LaunchTraining. LaunchTraining
 * shows the loading panel, sets the session and online-mode globals, copies the difficulty into
 * Global and loads the gameplay scene.
 */
using UnityEngine;

public class TrainingManager : MonoBehaviour {

    public GameObject loadingPanel;
	public GameObject loadingPanelText;

	public ShopManager shopManager;
	
	public FlagManager flagManager;

    public static bool isTrainingMode = false;


    public void LaunchTraining()
    {
        loadingPanel.SetActive(true);
		loadingPanelText.SetActive(true);

		GlobalGameSession.displaySummaryPanel = false; 

        GlobalGameSession.save();

        GlobalGameSession.returnToCoopScene = false;

		// These overwrite any online choices made earlier in the menu.
		Global.onlineMode = Global.OnlineMode.Survival;
		Global.playOnlineMode = false;
		
		// Taken from the mode the Start method applied, so it holds "Easy".
		Global.gameDifficultySelector = GlobalGamePlayInterface.gameDiffMode.ToString();
		
		// Loads by scene name, so MainGamePlay must be listed in the build settings; every Global
		// value above has to be set before this call.
		Application.LoadLevel("MainGamePlay");
    }


    public void Start_Training_TakeOff_Landing()
    {
		flagManager.UsaFlagClicked();
		// The display path and prefab name both come from the same StoreAircraft name, so the
		// shown item matches the flown aircraft.
		shopManager.ItemClicked(AircraftLockUnlock.GetPlayerDisplayPathString(AircraftLockUnlock.StoreAircraft.US_P35.ToString()));
		
		Global.PlayerAircraftName = AircraftLockUnlock.GetPlayerPrefabName(AircraftLockUnlock.StoreAircraft.US_P35.ToString());
		// Every starter passes land_fighter here, whatever the aircraft.
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString();
		Global.playerSide = 1;

		Global.TerrainPrefabName = TerrainLib.TerrainID.Terrain_Oahu2.ToString();
		Global.SelectedMissionPrefabName = "Training/Training_BattlePearlHarbor_Takeoff_Landing";

        // Must precede LaunchTraining, which copies gameDiffMode into
        // Global.gameDifficultySelector.
        GlobalGamePlayInterface.ApplyEasyMode();
        
		LaunchTraining();
    }

    public void Start_Training_Dive_Bombing()
    {
		flagManager.UsaFlagClicked();
		shopManager.ItemClicked(AircraftLockUnlock.GetPlayerDisplayPathString(AircraftLockUnlock.StoreAircraft.SBD.ToString()));
		
		Global.PlayerAircraftName = AircraftLockUnlock.GetPlayerPrefabName(AircraftLockUnlock.StoreAircraft.SBD.ToString());
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString();
		
		Global.playerSide = 1;
		// Only this starter sets loadoutConfigID; the others leave its current value unchanged.
		Global.loadoutConfigID = 4;

		Global.TerrainPrefabName = TerrainLib.TerrainID.Terrain_Oahu2.ToString();
		Global.SelectedMissionPrefabName = "Training/Training_BattlePearlHarbor_DiveBombing";

        GlobalGamePlayInterface.ApplyEasyMode();

		LaunchTraining();
    }

    public void Start_Training_Aerial_Gunnery()
    {
		flagManager.UsaFlagClicked();
		shopManager.ItemClicked(AircraftLockUnlock.GetPlayerDisplayPathString(AircraftLockUnlock.StoreAircraft.HUDSON.ToString()));
		
		Global.PlayerAircraftName = AircraftLockUnlock.GetPlayerPrefabName(AircraftLockUnlock.StoreAircraft.HUDSON.ToString());
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString();
		Global.playerSide = 1;

		// Aerial gunnery uses the Midway map; the two Pearl Harbor trainings share Terrain_Oahu2.
		Global.TerrainPrefabName = TerrainLib.TerrainID.Terrain_Midway.ToString();
		Global.SelectedMissionPrefabName = "Training/Training_Midway_AerialGunnery";

        GlobalGamePlayInterface.ApplyEasyMode();

        LaunchTraining();
    }

    public void Start_Bomber_Intercept()
    {
		flagManager.JapanFlagClicked();
		shopManager.ItemClicked(AircraftLockUnlock.GetPlayerDisplayPathString(AircraftLockUnlock.StoreAircraft.JAPAN_PREM_A6M2.ToString()));
		
		Global.PlayerAircraftName = AircraftLockUnlock.GetPlayerPrefabName(AircraftLockUnlock.StoreAircraft.JAPAN_PREM_A6M2.ToString());
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString();
		// Side 2 here, paired with the Japan flag; every other starter uses side 1.
		Global.playerSide = 2;

		Global.TerrainPrefabName = TerrainLib.TerrainID.Terrain_NewGuinea_v3_1943.ToString();
		Global.SelectedMissionPrefabName = "Training/Training_NewGuinea_BomberIntercept";

        GlobalGamePlayInterface.ApplyEasyMode();

        LaunchTraining();
    }

    public void Start_Dogfight_Training()
    {
		flagManager.SovietFlagClicked();
		// Soviet aircraft, yet side 1 like the US trainings.
		shopManager.ItemClicked(AircraftLockUnlock.GetPlayerDisplayPathString(AircraftLockUnlock.StoreAircraft.SOVIET_YAK_1B.ToString()));
		
		Global.PlayerAircraftName = AircraftLockUnlock.GetPlayerPrefabName(AircraftLockUnlock.StoreAircraft.SOVIET_YAK_1B.ToString());
		Global.PlayerAircraftType = AircraftInfo.AircraftType.land_fighter.ToString();
		Global.playerSide = 1;

		Global.TerrainPrefabName = TerrainLib.TerrainID.Terrain_Stalingrad.ToString();
		Global.SelectedMissionPrefabName = "Training/Training_Stalingrad_Dogfight";

        GlobalGamePlayInterface.ApplyEasyMode();

		LaunchTraining();
    }



}
