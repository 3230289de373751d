/*
 * Drives the hangar shop: it shows one of five country scroll views for the country saved under
 * FlagManager.FlagSelectKey, loads a display model for the picked aircraft, and publishes that
 * aircraft's data to GlobalGamePlayInterface and to LoadoutPanelManager's static fields. It then
 * shows either the start or the buy button depending on ownership. BuyClicked spends gold through
 * playfabItemLib, and OnPurchaseItem updates gold and ownership from the result.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	public LoadoutPanelManager loadoutPanelManager;

	public GameObject startButton;
	public GameObject buyButton;
	public GameObject loadingPanel;
	public GameObject aircraftPanel;
	public GameObject SASPanel;
	public GameObject airCraftPosition;
	public GameObject upgradePanel;
	public GameObject dataPanel;
	public GameObject tutorial;
	
	public string path_prefix = "DisplayModels/";
	public GameObject displayPrefab;
	
	public GameObject[] CountryScrollRect;
	
	void Awake () {
		// CountryScrollRect needs at least five entries, ordered British, German, Japan, USA,
		// Soviet to match the checks in OnEnable.
		CountryScrollRect[0].SetActive(false);
		CountryScrollRect[1].SetActive(false);
		CountryScrollRect[2].SetActive(false);
		CountryScrollRect[3].SetActive(false);
		CountryScrollRect[4].SetActive(false);
	}
	
	void OnEnable () {
		// The stored name is uppercased before comparing; a name matching no country leaves every
		// view hidden.
		string str=PlayerPrefs.GetString (FlagManager.FlagSelectKey).ToUpper();
		Debug.Log ("******************** " + str);
		CountryScrollRect[0].SetActive(false);
		CountryScrollRect[1].SetActive(false);
		CountryScrollRect[2].SetActive(false);
		CountryScrollRect[3].SetActive(false);
		CountryScrollRect[4].SetActive(false);
		
		if (str == AircraftLockUnlock.GameCountry.BRITISH.ToString()) {
			CountryScrollRect[0].SetActive(true);
		} else if (str == AircraftLockUnlock.GameCountry.GERMAN.ToString()) {
			CountryScrollRect[1].SetActive(true);
		} else if (str == AircraftLockUnlock.GameCountry.JAPAN.ToString()) {
			CountryScrollRect[2].SetActive(true);
		} else if (str == AircraftLockUnlock.GameCountry.USA.ToString()) {
			CountryScrollRect[3].SetActive(true);
		} else if (str == AircraftLockUnlock.GameCountry.SOVIET.ToString()) {
			CountryScrollRect[4].SetActive(true);
		}
	}

	public void ItemClicked(string aircraftDisplayPrefabName)  // Change Button (Right) clicked [or from other script]
	{
		if (loadingPanel) {
			loadingPanel.SetActive(true);
		}

		// The previous model is destroyed first, so each call replaces the displayed model rather
		// than adding one.
		if (displayPrefab != null) {
			GameObject.Destroy(displayPrefab); // destroy the former aircraft displayed
			Resources.UnloadUnusedAssets();
		}

		LoadoutPanelManager.strAircraftDisplayPrefabName = aircraftDisplayPrefabName;
		
		string countryname = PlayerPrefs.GetString(FlagManager.FlagSelectKey);
		
		// With no saved country, the pick is stored under "USAAircraftPrefabName1".
		if (! PlayerPrefs.HasKey(FlagManager.FlagSelectKey)) {
			countryname = "USA";
		}

		string temp = countryname+"AircraftPrefabName1" ;
		Debug.Log("country prefab name "+temp);
		
		PlayerPrefs.SetString(temp, aircraftDisplayPrefabName);
		// Models load from Resources, so name "P1" gives "DisplayModels/P1"; the prefab must exist
		// and carry AircraftInfo, which the lines below read.
		string path = path_prefix + aircraftDisplayPrefabName;
		Debug.Log ("Loading Aircraft at: " + path);
		GameObject displayPrefabTemp = Resources.Load (path) as GameObject;
		displayPrefab = Instantiate(displayPrefabTemp) as GameObject;
		
		if (airCraftPosition != null) {
			displayPrefab.SetActive(true);
			displayPrefab.transform.parent = airCraftPosition.transform;
			displayPrefab.transform.position = airCraftPosition.transform.position;
		} else {
			displayPrefab.transform.position = new Vector3(0, -100000, 0); // handle the sku preview dearth of locations
		}

		AircraftInfo aircraftInfo = displayPrefab.GetComponent<AircraftInfo>();
		
		if (aircraftPanel) {
			aircraftPanel.SetActive(true);
			SASManager sasmanager = aircraftPanel.GetComponent<SASManager>();
			sasmanager.SASChange(aircraftInfo);
			
			DataPanelManager dataPanelManager = dataPanel.GetComponent<DataPanelManager>();
			dataPanelManager.DataPanelChange(aircraftInfo);
		}

		GlobalGamePlayInterface.playerPrefabName = aircraftInfo.playerPrefabName;
		GlobalGamePlayInterface.playerAircraftType = aircraftInfo.type;
		GlobalGamePlayInterface.compatibleTerrains = aircraftInfo.compatibleTerrains;
		LoadoutPanelManager.vehicleDescName = aircraftInfo.aircraftName;
		LoadoutPanelManager.vehicleCode = aircraftInfo.myAircraftCode.ToString();
		LoadoutPanelManager.allowFuelConfig = aircraftInfo.allowFuelConfig;

		LoadoutPanelManager.allowGunConvConfig = aircraftInfo.allowGunConvConfig;

		// Only fuel is reloaded here; gun convergence reloads when the loadout screen is enabled
		// or through a LoadGunConvSettings broadcast.
		loadoutPanelManager.LoadFuelSetting ();
		
		BuyButtonActive();
		
		if (loadingPanel) {
			loadingPanel.SetActive(false);
		}
	}
	
	public void BuyButtonActive()
	{
		// Ownership picks exactly one of the two buttons to show.
		bool owned = AircraftLockUnlock.Is_Item_Purchased(LoadoutPanelManager.vehicleCode);
		if (startButton) {
			startButton.SetActive(owned);
		}
		if (buyButton) {
			buyButton.SetActive(!owned);
		}
	}

	public PlayfabItemLib playfabItemLib;

	// The Buy button: the shown aircraft is bought for its gold price through PlayFab.
	public void BuyClicked()
	{
		int price = AircraftLockUnlock.GetItemPrice_Gold(LoadoutPanelManager.vehicleCode);
		// The gold check is made locally before any purchase request is sent.
		if (GlobalPilotProfile.player_goldMedal_amount < price) {
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You need " + price + " G(GOLD) to buy this.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			return;
		}
		playfabItemLib.PurchaseItem(LoadoutPanelManager.vehicleCode, price, "GD", gameObject);
	}

	void OnPurchaseItem(PlayFab.ClientModels.PurchaseItemResult result)
	{
		// Only the first item of the result is read; gold is reduced by the local price for that
		// code, and ownership is stored under code + "_purchased" and saved before the buttons and
		// the inventory are refreshed.
		string code = result.Items[0].ItemId;
		GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount - AircraftLockUnlock.GetItemPrice_Gold(code));
		VelnodexCloud.SetInt(code + "_purchased", 1);
		GlobalPilotProfile.SaveSettings(true);
		BuyButtonActive();
		playfabItemLib.GetUserInventory(gameObject);
	}
}
