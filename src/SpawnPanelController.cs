/*
 * Drives the spawn-location panel. On enable it lists the active spawn points matching the
 * player's vehicle type and side. Choosing one stores its spawn-spot name prefix in a static
 * field. Without a chosen aircraft it hands control back to the loadout panel, and in FPS
 * difficulty mode it submits the spawn button at once. The map view is enabled with the list and
 * disabled when the panel is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class SpawnPanelController : MonoBehaviour {

	/// <summary>
	/// Static, so the choice outlives each enable. It is cleared in Awake, in OnDestroy, on a
	/// vehicle-type change, and for aa, infantry, naval or tank types holding an airstart prefix.
	/// Empty means nothing chosen.
	/// </summary>
	public static string spawnLocation_prefix = string.Empty;

	public GameObject spawnLocationItem_prefab;
	public SpawnLocation[] spawnLocations;
	public LoadoutPanelManager loadoutPanel;
	public Transform listItemPanel;
	public MapCameraController mapCamController;
	public Button btnSpawn;
	public Text txtDesc;

	public string previousType = string.Empty;	

	void Awake() {
		spawnLocation_prefix = string.Empty;
		txtDesc.text = "Default Location";
	}

	void OnDestroy() {
		spawnLocation_prefix = string.Empty;
	}

	void OnEnable() {

		if (Global.PlayerAircraftName == string.Empty) {
			gameObject.SetActive(false);
			loadoutPanel.gameObject.SetActive(true);
			return;
		}

		// previousType is compared before it is updated, so only a real type change resets the
		// selection.
		if (Global.PlayerAircraftType != previousType) {
			spawnLocation_prefix = string.Empty;
			txtDesc.text = "Default Location";
		}
		previousType = Global.PlayerAircraftType;

		if (Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.aa.ToString().ToLower() || 
			Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.infantry.ToString().ToLower() || 
			Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.naval.ToString().ToLower() || 
			Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.tank.ToString().ToLower()) {
			// Case-insensitive: a prefix such as "AirStart_1" contains "airstart" and is dropped.
			if (spawnLocation_prefix.ToLower().Contains("airstart")) {
				spawnLocation_prefix = string.Empty;
				txtDesc.text = "Default Location";
			}
		}

		// FPS mode skips the map and list and submits with whatever prefix is set, possibly empty.
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.FPS) {
			PointerEventData PE = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(btnSpawn.gameObject, PE, ExecuteEvents.submitHandler);
			return;
		}

		// An empty prefix only raises the message box; the list is still built.
		if (spawnLocation_prefix == string.Empty) {
			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please select a location to spawn.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}

		mapCamController.EnableMap();

		// Destroy takes effect at the end of the frame, so old items still exist while new ones
		// are added.
		for (int i = 0; i < listItemPanel.childCount; i++) {
			Destroy(listItemPanel.GetChild(i).gameObject);
		}

		spawnLocations = FindObjectsOfType<SpawnLocation>();
		// The spawn button reappears only if at least one location matches type, side and isAct.
		btnSpawn.gameObject.SetActive(false);

		foreach (SpawnLocation loc in spawnLocations) {
			if (loc.spawnType.ToString().ToLower() == GlobalGamePlayInterface.playerAircraftType.ToString().ToLower() && loc.team_id == Global.playerSide && loc.isAct ) {
				btnSpawn.gameObject.SetActive(true);
				GameObject itemPanel = (GameObject)Instantiate(spawnLocationItem_prefab);
				itemPanel.transform.SetParent(listItemPanel, false);
				SpawnLocationItemController locationItemController = itemPanel.GetComponent<SpawnLocationItemController>();
				locationItemController.txtLocName.text = loc.locationName;
				locationItemController.spawnLocation = loc;
				itemPanel.SetActive(true);
			}
		}
	} //OnEnable()

	void OnDisable() {
		mapCamController.DisableMap();
	}

	void SelectButton_Click(SpawnLocation spawnLocation) {
		mapCamController.JumpToLocation(spawnLocation.transform.position.x, spawnLocation.transform.position.z);
		spawnLocation_prefix = spawnLocation.spawnSpotNamePrefix;
		// After jumping to the location's x/z, the map zooms to ortho size 2000.
		mapCamController.setCameraOrthoZoomSize(2000f);
		txtDesc.text = spawnLocation.locationName;
	}
}
