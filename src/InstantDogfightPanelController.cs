/*
 * Runs the instant dogfight setup menu and holds the allied and axis spawn lists, AI skill and
 * altitude in static fields. These static fields remain available after the game scene loads,
 * where InstantDogfightMainGamePlay reads them. Enabling the menu fills the terrain dropdown,
 * restores the last setup from PlayerPrefs as JSON and rebuilds both list views; disabling it
 * saves the setup. AddNewAISpawn and RemoveAISpawn rebuild the views, and each item carries its
 * list index for later removal. Button_Play_click saves, checks the subscription and the enemy
 * count, then turns the dropdown choices into globals and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InstantDogfightPanelController : MonoBehaviour
{

	public GameObject loadingPanel;
	public GameObject loadingPanelCounter;

	/// <summary>
	/// Cap on the summed count across both lists, checked by Add_AI_PanelController before a spawn
	/// is added.
	/// </summary>
	public static int max_total_num_allow = 20;
	public static int max_num_spawn_allow = 4;
	
	/// <summary>
	/// Serializable so that JsonUtility can write and read these nested classes in SaveData and
	/// LoadData.
	/// </summary>
	[System.Serializable]
	public class AISpawn
	{
		public AIUnitLib.AIUnit aiUnit;
		public int count;
	}

	[System.Serializable]
	public class InstantDogfightData
	{
		public int terrainDropdownValue;
		public int AI_skill_levelDropdownValue;
		public int gameModeDropdownValue;
		public int altitudeDropdownValue;
		public List<AISpawn> alliesList = new List<AISpawn> ();
		public List<AISpawn> axisList = new List<AISpawn> ();

	}

	public TerrainLib.TerrainID[] available_terrains;
	public GameObject item_panel_prefab_friendly;
	public GameObject item_panel_prefab_enemy;
	public Transform tAlliesContent;
	public Transform tAxisContent;
	
	public Dropdown dropdownTerrain;
	public Dropdown dropdownAI_skill_level;
	public Dropdown dropdownGameMode;
	public Dropdown dropdownAltitude;

	public LoadoutPanelManager loadoutPanelManager;

	/// <summary>
	/// Static so the lists persist when the game scene is loaded; LoadData replaces these objects
	/// with deserialized ones.
	/// </summary>
	public static List<AISpawn> alliesList = new List<AISpawn> ();
	public static List<AISpawn> axisList = new List<AISpawn> ();
	public static float ai_skill_level = 0.5f;
	
	public static float gameAltitude = 2000;
	
	private void OnEnable ()
	{
		// Options are built from available_terrains before LoadData, so a restored index maps to
		// the same terrain order that Button_Play_click uses.
		List<string> terr_options = new List<string> ();
		for (int i = 0; i < available_terrains.Length; i++) {
			terr_options.Add (TerrainLib.GetTerrainName (available_terrains [i].ToString ()));
		}
		dropdownTerrain.ClearOptions ();
		dropdownTerrain.AddOptions (terr_options);
		
		LoadData ();
		RefreshAIListData ();
	}
	
	private void OnDisable ()
	{
		SaveData ();
	}
	
	public void AddNewAISpawn (bool allies, AIUnitLib.AIUnit aiUnit, int count)
	{
		AISpawn spawn = new AISpawn ();
		spawn.aiUnit = aiUnit;
		spawn.count = count;
		if (allies) {
			alliesList.Add (spawn);
		} else {
			axisList.Add (spawn);
		}
		RefreshAIListData ();
	}
	
	public void RemoveAISpawn (bool allies, int index)
	{
		if (allies) {
			// The index is the position an item was given at its last rebuild; the refresh that
			// follows renumbers every item.
			alliesList.RemoveAt (index);
		} else {
			axisList.RemoveAt (index);
		}
		RefreshAIListData ();
	}

	public void RefreshAIListData ()
	{
		// Destroy is deferred to the end of the frame, so the children stay in place while the
		// loop runs.
		for (int i = 0; i < tAlliesContent.childCount; i++)
			Destroy (tAlliesContent.GetChild (i).gameObject);
		for (int i = 0; i < tAxisContent.childCount; i++)
			Destroy (tAxisContent.GetChild (i).gameObject);

		for (int i = 0; i < alliesList.Count; i++) {
			AddItemUnit (item_panel_prefab_friendly, tAlliesContent, alliesList [i], true, i);
		}
		for (int i = 0; i < axisList.Count; i++) {
			AddItemUnit (item_panel_prefab_enemy, tAxisContent, axisList [i], false, i);
		}
	}
	
	void SaveData ()
	{
		InstantDogfightData data = new InstantDogfightData ();
		
		// The data object refers to the static lists directly rather than to copies.
		data.alliesList = alliesList;
		data.axisList = axisList;
		data.AI_skill_levelDropdownValue = dropdownAI_skill_level.value;
		data.terrainDropdownValue = dropdownTerrain.value;
		data.gameModeDropdownValue = dropdownGameMode.value;
		data.altitudeDropdownValue = dropdownAltitude.value;
		PlayerPrefs.SetString ("InstantDogfightData", JsonUtility.ToJson (data));
	}
	
	void LoadData ()
	{
		InstantDogfightData data = JsonUtility.FromJson<InstantDogfightData> 
				(PlayerPrefs.GetString ("InstantDogfightData")); 
		// When FromJson gives null, the current lists and dropdown values stay unchanged.
		if (data != null) {
			alliesList = data.alliesList;
			axisList = data.axisList;
			dropdownAI_skill_level.value = data.AI_skill_levelDropdownValue;
			dropdownTerrain.value = data.terrainDropdownValue;
			dropdownGameMode.value = data.gameModeDropdownValue;
			dropdownAltitude.value = data.altitudeDropdownValue;
		}
	}
	
	
	private void AddItemUnit (GameObject item_panel_prefab, Transform tContent, AISpawn aiSpawn, bool friendly, int index)
	{
		GameObject itemObj = Instantiate (item_panel_prefab) as GameObject;
		itemObj.transform.parent = tContent;
		
		// Label example: a count of 3 shows "3 x " followed by the display name.
		itemObj.GetComponent<AIUnitItemController> ().unitItemName.text 
							= aiSpawn.count.ToString () + " x "
								+ AircraftLockUnlock.GetPlayerDisplayName (aiSpawn.aiUnit.ToString ());
		itemObj.GetComponent<AIUnitItemController> ().count = aiSpawn.count;
		itemObj.GetComponent<AIUnitItemController> ().unit = aiSpawn.aiUnit;
		itemObj.GetComponent<AIUnitItemController> ().friendly = friendly;
		itemObj.GetComponent<AIUnitItemController> ().index = index;
		itemObj.transform.localScale = new Vector3 (1, 1, 1);
		itemObj.SetActive (true);
	}
	
	/// <summary>
	/// Sums the count fields rather than the entries: entries of 3 and 2 give 5.
	/// </summary>
	public static int Count_Total_ai ()
	{
		return Count_Total_Allies_ai () + Count_Total_Axis_ai ();
	}
	
	public static int Count_Total_Allies_ai ()
	{
		int count = 0;
		for (int i = 0; i < alliesList.Count; i++) {
			count += alliesList [i].count;
		}
		return count;
	}
	
	public static int Count_Total_Axis_ai ()
	{
		int count = 0;
		for (int i = 0; i < axisList.Count; i++) {
			count += axisList [i].count;
		}
		return count;
	}

	public GameObject panelSubscription;
	
	/// <summary>
	/// Called back by the message box when OK is pressed on the supporter prompt; saves before
	/// opening the subscription panel.
	/// </summary>
	void MsgBoxOKButton_clicked ()
	{
		SaveData ();
		panelSubscription.SetActive (true);
	}

	public void Button_Play_click ()
	{
		SaveData ();
		// Free players stop here after the setup has already been saved.
		if (IAP_Subs_Manager.currentSubLevel == IAP_Subs_Manager.SubLevel.Free) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Sorry! This game-mode is only available for SUPPORTER players.\n" +
                                                "Would you like to become a SUPPORTER player?");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKCancel, gameObject);
			return;
		}
		
		int total_enemies = 0;
		// Side 1 fights the axis list and side 2 the allied list; any other value leaves 0 and
		// blocks play.
		if (Global.playerSide == 1) {
			total_enemies = Count_Total_Axis_ai ();
		} else if (Global.playerSide == 2) {
			total_enemies = Count_Total_Allies_ai ();
		}
		if (total_enemies == 0) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "You need at least minimum 1 enemy to Play!"); 
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
			return;
		}
		loadingPanel.SetActive (true);
		if (loadingPanelCounter) {
			loadingPanelCounter.SetActive (true);
		}
		
		LoadoutPanelManager.bypass_loadout_manager = false;
		// Dropdown indices 0–4 map to skill 0, 0.6, 0.7, 0.8 and 0.9; any other index keeps the
		// previous value.
		switch (dropdownAI_skill_level.value) {
		case 0:
			ai_skill_level = 0;
			break;
		case 1:
			ai_skill_level = 0.6f;
			break;
		case 2:
			ai_skill_level = 0.7f;
			break;
		case 3:
			ai_skill_level = 0.8f;
			break;
		case 4:
			ai_skill_level = 0.9f;
			break;
		}
		
		// Takes the first space-separated word of the caption, e.g. "3000 m" gives 3000;
		// float.Parse throws if that word is not a number.
		gameAltitude = float.Parse (dropdownAltitude.captionText.text.Split (' ') [0]);
		Global.TerrainPrefabName = available_terrains [dropdownTerrain.value].ToString ();
		Global.SelectedMissionPrefabName = "Instant_Dogfight";
		// Index 0 applies hard mode and 1 realistic; other indices apply neither.
		if (dropdownGameMode.value == 0) {
			GlobalGamePlayInterface.ApplyHardMode ();
		} else if (dropdownGameMode.value == 1) {
			GlobalGamePlayInterface.ApplyRealisticMode ();
		}
		
		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.save ();
		GlobalGameSession.returnToCoopScene = false;
		Global.PlayerAircraftType = GlobalGamePlayInterface.playerAircraftType.ToString ();
		Global.PlayerAircraftName = GlobalGamePlayInterface.playerPrefabName;
		Global.onlineMode = Global.OnlineMode.Survival;
		Global.playOnlineMode = false;
		Global.gameDifficultySelector = GlobalGamePlayInterface.gameDiffMode.ToString ();

		loadoutPanelManager.LoadFuelSetting ();
		Debug.Log ("**************************** PLAYER FUEL LOAD : " + GlobalDifficulty.fuelLoad);
		
		// The static lists, skill and altitude set above stay in effect after this scene loads.
		Application.LoadLevel ("MainGamePlay");
	}
}
