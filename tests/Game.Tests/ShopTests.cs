/*
 * Drives the hangar, gold shop, map buttons, loadout and XP conversion through their handlers on
 * hand-built, initially inactive UI trees, then checks the profile, PlayerPrefs, cloud keys and
 * widget states that result. The static helpers Obj, UI, Canvas, Hangar and Store build those
 * trees, and each test activates only the parts it needs. Where a result depends on component
 * updates, time is advanced with Engine.Step or Engine.Run before asserting. Account balances,
 * catalog prices and paid store products are seeded through the PlayFab and StoreKit test hooks
 * before the click that uses them.
 */
using PlayFab;
using PlayFab.ClientModels;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J42–J46: hangar and shop, buying an aircraft, loadout and map, in-app purchases, XP and gold.
public class ShopTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance of this class per test, so every test starts with its own
	/// cloud-save manager object.
	/// </summary>
	public ShopTests()
	{
		new GameObject("CloudSave").AddComponent<VelnodexCloudDataSaveRestoreManager>();   // kept from the first scene
	}

	// An inactive object, so its components wake only when the test activates it (as in a scene).
	internal static GameObject Obj(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Creates a named child under parent and returns the added component. Unlike Obj, the child is
	/// itself active, so it wakes as soon as its parent becomes active.
	/// </summary>
	internal static T UI<T>(string name, GameObject parent) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// The canvas root with the message box that panels reach with SendMessageUpwards.
	internal static MessageBoxCaller Canvas(out GameObject root)
	{
		// The root and the box panel both start inactive. Tests read boxPanel.activeSelf to see
		// whether a message was shown, so activating the panel here would make those assertions
		// meaningless.
		root = Obj("Canvas");
		var box = root.AddComponent<MessageBoxCaller>();
		box.boxPanel = Obj("Box", root);
		box.messageText = UI<Text>("Message", box.boxPanel);
		box.okButton = UI<Button>("OK", box.boxPanel).gameObject;
		box.yesButton = UI<Button>("Yes", box.boxPanel).gameObject;
		box.noButton = UI<Button>("No", box.boxPanel).gameObject;
		box.cancelButton = UI<Button>("Cancel", box.boxPanel).gameObject;
		box.inputField = UI<InputField>("Input", box.boxPanel);
		return box;
	}

	// The hangar of MainUI: flags, the shop with its info panels, and the P-40's display prefab.
	internal static ShopManager Hangar(GameObject root, out FlagManager flags)
	{
		var shopGo = Obj("Hangar", root);
		var shop = shopGo.AddComponent<ShopManager>();
		shop.path_prefix = "";
		// Every one of the five country-list slots is filled with an inactive child of the hangar,
		// so no element is left null.
		shop.CountryScrollRect = new GameObject[5];
		for (int i = 0; i < 5; i++) shop.CountryScrollRect[i] = Obj("List" + i, shopGo);
		shop.startButton = UI<Button>("Start", shopGo).gameObject;
		shop.buyButton = UI<Button>("Buy", shopGo).gameObject;
		shop.airCraftPosition = Obj("Anchor", shopGo);
		shop.aircraftPanel = Obj("AircraftPanel", shopGo);
		var sas = shop.aircraftPanel.AddComponent<SASManager>();
		sas.SpeedSlider = UI<Slider>("Speed", shop.aircraftPanel);
		sas.ArmamentSlider = UI<Slider>("Arm", shop.aircraftPanel);
		sas.SurvivabilitySlider = UI<Slider>("Survival", shop.aircraftPanel);
		sas.AircraftText = UI<Text>("Name", shop.aircraftPanel);
		sas.engineText = UI<Text>("Engine", shop.aircraftPanel);
		sas.weaponText = UI<Text>("Weapon", shop.aircraftPanel);
		sas.miscText = UI<Text>("Misc", shop.aircraftPanel);
		shop.dataPanel = Obj("DataPanel", shopGo);
		var data = shop.dataPanel.AddComponent<DataPanelManager>();
		data.AircraftImage = UI<Image>("Image", shop.dataPanel);
		data.DescriptionText = UI<Text>("Desc", shop.dataPanel);
		data.DescriptionHeader = UI<Text>("Header", shop.dataPanel);
		data.SpecText = UI<Text>("Spec", shop.dataPanel);
		// The loadout panel is a sibling of the hangar under root rather than its child, so
		// activating the hangar does not wake it. Only its fuel slider is wired.
		var loadout = Obj("Loadout", root).AddComponent<LoadoutPanelManager>();   // stays closed
		loadout.sldFuelLoad = UI<Slider>("Fuel", loadout.gameObject);
		shop.loadoutPanelManager = loadout;

		// FlagManager and PlayerPrefCheck share one MainUI object, so activating flags.gameObject
		// in J42 wakes both, with PlayerPrefCheck holding this same shop.
		var mainUI = Obj("MainUI", root);
		mainUI.AddComponent<PlayerPrefCheck>().shopManager = shop;
		flags = mainUI.AddComponent<FlagManager>();
		flags.MainUI = mainUI;
		flags.FlagPanel = Obj("FlagPanel", mainUI);
		flags.UnclickablePanel = Obj("Unclickable", mainUI);
		flags.PlayerFlagText = UI<Text>("FlagText", mainUI);
		flags.ImageFlagOnButton = UI<Image>("FlagImage", mainUI);
		flags.FlagSprite = new Sprite[5];
		// NetStats has no parent and stays inactive, since no test here activates it.
		flags.initialNetStats = Obj("NetStats").AddComponent<NetworkStats>();
		var music = Obj("Music", mainUI);
		music.AddComponent<AudioSource>();
		flags.musicManager = music.AddComponent<BGMusicManager>();
		flags.musicManager.songs = new AudioClip[4];

		// The display object is stored in Resources under the same path as the P40 constant. The
		// two strings must stay equal for ItemClicked(P40) to name this prefab.
		var p40 = new GameObject("P40_display");
		var info = p40.AddComponent<AircraftInfo>();
		info.myAircraftCode = AircraftLockUnlock.StoreAircraft.US_P40;
		info.aircraftName = "P-40 Warhawk";
		info.playerPrefabName = "prop_P-40_player";
		info.description = "A fighter.";
		// J42 reads these values back; for example, speed 0.6 appears as the speed slider's value.
		info.speed = 0.6f; info.arm = 0.4f; info.survival = 0.7f;
		Resources.Add("Aircrafts/Displays/US/fighter1_2_P40_display_prefab", Engine.Prefab(p40));
		return shop;
	}

	const string P40 = "Aircrafts/Displays/US/fighter1_2_P40_display_prefab";

	[Fact]
	public void J42_nation_and_aircraft_show_info_sliders_and_the_store_button_state()
	{
		Canvas(out var root);
		var shop = Hangar(root, out var flags);
		var storeButton = Obj("StoreP40", root);
		storeButton.AddComponent<AircraftLockUnlock>().aircraftSelect = AircraftLockUnlock.StoreAircraft.US_P40;
		var tap = UI<Button>("Tap", storeButton);
		Engine.SceneName = "MainUI";
		root.SetActive(true);
		shop.gameObject.SetActive(true);
		shop.aircraftPanel.SetActive(true);
		storeButton.SetActive(true);
		flags.gameObject.SetActive(true);
		Engine.Step(0.02f);

		// Switching to the British flag and back checks that returning to USA restores the P-40
		// selection, which is then read from USAAircraftPrefabName1.
		shop.ItemClicked(P40);                    // the player taps the P-40 in the USA list
		flags.BritishFlagClicked();
		flags.UsaFlagClicked();                   // back to USA: the P-40 is shown again
		// Weapon upgrade index 1 is stored before the upgrade list wakes, so the second
		// description, the bomb loadout, is chosen. It is copied into both the weapon text and
		// LoadoutPanelManager.loadoutDesc.
		VelnodexCloud.SetInt("US_P40_Weapon", 1);
		var weapons = Obj("WeaponUpgrades", root).AddComponent<UpgradeList>();
		weapons.upgradeType = UpgradeList.UpgradeType.Weapon;
		weapons.itemDescs = new[] { "6 x .50 cal", "6 x .50 cal + 500 lb bomb" };
		weapons.gameObject.SetActive(true);       // the upgrade panel opens
		Engine.Run(0.6f);

		Assert.Equal("USA", PlayerPrefs.GetString(FlagManager.FlagSelectKey));
		Assert.Equal(P40, PlayerPrefs.GetString("USAAircraftPrefabName1"));
		Assert.Equal(0.6f, shop.aircraftPanel.GetComponent<SASManager>().SpeedSlider.value, 3);
		Assert.Equal("P-40 Warhawk", shop.dataPanel.GetComponent<DataPanelManager>().DescriptionHeader.text);
		Assert.Equal("prop_P-40_player", GlobalGamePlayInterface.playerPrefabName);
		Assert.Equal("US_P40", LoadoutPanelManager.vehicleCode);
		Assert.Equal("6 x .50 cal + 500 lb bomb", shop.aircraftPanel.GetComponent<SASManager>().weaponText.text);
		Assert.Equal("6 x .50 cal + 500 lb bomb", LoadoutPanelManager.loadoutDesc);
		Assert.False(tap.interactable);           // not unlocked, not bought: greyed
		Assert.True(shop.buyButton.activeSelf);
		Assert.False(shop.startButton.activeSelf);

		// The unlock key is set while the store button stays active, so the later run shows that
		// its interactable state is re-evaluated without reactivation.
		VelnodexCloud.SetInt("US_P40", 1);        // unlocked
		Engine.Run(0.6f);
		Assert.True(tap.interactable);
	}

	[Fact]
	public void J43_buy_takes_the_gold_price_and_records_the_aircraft_as_owned()
	{
		// The account holds 1500 GD and the P-40 costs 1000 GD, so a successful buy leaves 1500 −
		// 1000 = 500 gold and lists US_P40 in the inventory string.
		string id = PlayFabClientAPI.CreateAccountForTest("pilot@x.com", "secret1");
		PlayFabClientAPI.SetCatalogItem("US_P40", "GD", 1000);
		PlayFabClientAPI.AddVirtualCurrency(id, "GD", 1500);
		PlayFabClientAPI.LoginWithEmailAddress(new LoginWithEmailAddressRequest { Email = "pilot@x.com", Password = "secret1" }, r => { }, e => { });
		// Local gold is set to the same 1500 as the server balance, so both sides agree before the
		// purchase.
		GlobalPilotProfile.SetGoldAmount(1500);
		Canvas(out var root);
		var shop = Hangar(root, out _);
		shop.playfabItemLib = root.AddComponent<PlayfabItemLib>();
		shop.playfabItemLib.loadingPanel = Obj("Loading", root);
		root.SetActive(true);
		shop.gameObject.SetActive(true);
		Engine.Step(0.02f);
		shop.ItemClicked(P40);

		// The Buy button built by Hangar has no listeners, so the handler is attached here and
		// onClick is invoked, following the same path as a tap.
		shop.buyButton.GetComponent<Button>().onClick.AddListener(shop.BuyClicked);   // the scene's Buy handler
		shop.buyButton.GetComponent<Button>().onClick.Invoke();
		Engine.Run(0.2f);

		Assert.Equal(500, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(1, VelnodexCloud.GetInt("US_P40_purchased"));
		Assert.Equal("US_P40,", PlayfabItemLib.strInventory);
		Assert.True(shop.startButton.activeSelf);
		Assert.False(shop.buyButton.activeSelf);
	}

	[Fact]
	public void J43_buy_without_enough_gold_is_refused()
	{
		// No PlayFab login or catalog is set up here, and BuyClicked is called directly. The
		// refusal shows only as the message box opening, with gold and purchase state unchanged.
		GlobalPilotProfile.SetGoldAmount(999);
		var box = Canvas(out var root);
		var shop = Hangar(root, out _);
		root.SetActive(true);
		shop.gameObject.SetActive(true);
		Engine.Step(0.02f);
		shop.ItemClicked(P40);

		shop.BuyClicked();

		Assert.True(box.boxPanel.activeSelf);
		Assert.Equal(999, GlobalPilotProfile.player_goldMedal_amount);
		Assert.False(AircraftLockUnlock.Is_Item_Purchased("US_P40"));
	}

	[Fact]
	public void J44_map_buttons_are_enabled_only_for_terrains_of_the_aircraft()
	{
		// Only Midway is listed as compatible. Both buttons start greyed, and after time passes
		// Midway becomes interactable while BoB stays greyed.
		GlobalGamePlayInterface.compatibleTerrains = new[] { TerrainLib.TerrainID.Terrain_Midway };
		LoadoutPanelManager.skinDesc = "Standard";
		var midway = Obj("Midway");
		midway.AddComponent<TerrainButtonManager>().terrainID = TerrainLib.TerrainID.Terrain_Midway;
		var midwayButton = midway.AddComponent<Button>();
		var bob = Obj("BoB");
		bob.AddComponent<TerrainButtonManager>().terrainID = TerrainLib.TerrainID.Terrain_BOB;
		var bobButton = bob.AddComponent<Button>();
		midway.SetActive(true);
		bob.SetActive(true);

		Assert.False(midwayButton.interactable);   // greyed until decided
		Engine.Run(1.1f);

		Assert.True(midwayButton.interactable);
		Assert.False(bobButton.interactable);
	}

	// The gold shop (IAP_Manager with the store bridge under it) on the canvas, open.
	static IAP_Manager Store(out MessageBoxCaller box)
	{
		box = Canvas(out var root);
		var shopGo = Obj("GoldShop", root);
		var iap = shopGo.AddComponent<IAP_Manager>();
		iap.btnAdsFree = UI<Button>("AdsFree", shopGo);
		iap.btnRestoreAdsFree = UI<Button>("RestoreAdsFree", shopGo);
		iap.loadingPanel = Obj("Loading", shopGo);
		iap.loadingPanelLoadingPurchaseData = Obj("LoadingData", shopGo);
		// There are eight price texts but only seven grant texts. Slot 7 shows the ads-free
		// product's $2.99, and the ads-free test shows that product grants no gold.
		iap.tier_price_texts = new Text[8];
		for (int i = 0; i < 8; i++) iap.tier_price_texts[i] = UI<Text>("Price" + i, shopGo);
		iap.tier_grant_texts = new Text[7];
		for (int i = 0; i < 7; i++) iap.tier_grant_texts[i] = UI<Text>("Grant" + i, shopGo);
		// The bridge is an active child of the gold shop, and its events component points back at
		// this iap, so the store callbacks reach the manager the tests inspect.
		var bridge = new GameObject("StoreBridge");
		bridge.transform.parent = shopGo.transform;
		bridge.AddComponent<IOS_IAP_Manager>();
		bridge.AddComponent<IOS_IAP_Events>().iapManager = iap;
		// Each product is registered with a title and price. A purchase completes as paid only
		// after PayForTest was called for it, which the unpaid Tier1 test relies on.
		StoreKitBinding.AddProductForTest("Gold1", "1,000 G", 0.99m, true);
		StoreKitBinding.AddProductForTest("Gold10", "10,000 G", 7.99m, true);
		StoreKitBinding.AddProductForTest("AdsFree1", "No ads", 2.99m, false);
		root.SetActive(true);
		shopGo.SetActive(true);
		Engine.Step(0.02f);
		return iap;
	}

	[Fact]
	public void J45_store_prices_are_shown_and_an_unpaid_purchase_grants_nothing()
	{
		GlobalPilotProfile.SetGoldAmount(100);
		// Without PayForTest, the Tier1 click must end with the loading panel hidden, and gold and
		// the conversion limit unchanged at 100 and 0.
		GlobalPilotProfile.SetConvLimit(0);
		var iap = Store(out _);

		iap.RequestItemData();
		iap.btnPurchase_Tier1_clicked();
		Engine.Run(1f);

		Assert.Equal("$0.99", iap.tier_price_texts[0].text);
		Assert.Equal("$2.99", iap.tier_price_texts[7].text);
		Assert.Equal("1000 G (+ 200 G convert limit)", iap.tier_grant_texts[0].text);
		Assert.False(iap.loadingPanel.activeSelf);
		Assert.Equal(100, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(0, GlobalPilotProfile.player_gold_conversion_limit);
	}

	[Fact]
	public void J45_a_paid_purchase_grants_the_gold_and_the_convert_limit()
	{
		GlobalPilotProfile.SetGoldAmount(100);
		GlobalPilotProfile.SetConvLimit(0);
		var iap = Store(out var box);

		// Gold10 adds 10,000 to the starting 100, giving 10100, and raises the conversion limit
		// from 0 to 5000. The new balance is also written to the cloud key.
		StoreKitBinding.PayForTest("Gold10");
		iap.btnPurchase_Tier10_clicked();
		Engine.Run(1f);

		Assert.Equal(10100, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(5000, GlobalPilotProfile.player_gold_conversion_limit);
		Assert.Equal(10100, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.True(box.boxPanel.activeSelf);
		Assert.False(iap.loadingPanel.activeSelf);
	}

	[Fact]
	public void J45_ads_free_is_bought_remembered_and_restored_without_gold()
	{
		GlobalPilotProfile.SetGoldAmount(0);
		var iap = Store(out _);

		// Ads-free costs no gold, so the balance stays 0 while disableAds turns on and the
		// ads-free button hides.
		StoreKitBinding.PayForTest("AdsFree1");
		iap.btnPurchase_AdsFree_clicked();
		Engine.Run(0.5f);

		Assert.True(GlobalAds.disableAds);
		Assert.Equal(0, GlobalPilotProfile.player_goldMedal_amount);
		Assert.False(iap.btnAdsFree.gameObject.activeSelf);

		PlayerPrefs.DeleteAll();                  // a fresh install: restore brings it back
		GlobalAds._LoadSettings();
		Assert.False(GlobalAds.disableAds);
		// Restore, with no new payment, turns disableAds on again and writes the disableAds cloud
		// key.
		iap.btnRestore_AdsFree_clicked();
		Engine.Run(0.5f);
		Assert.True(GlobalAds.disableAds);
		Assert.True(VelnodexCloud.HasKey("disableAds"));
	}

	[Fact]
	public void J45_a_pack_over_the_gold_limit_is_refused_and_an_empty_restore_says_so()
	{
		// Starting 500 below the cap, a 1000 G pack would overshoot it by 500, so the purchase is
		// refused and the balance stays where it was.
		GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount_limit - 500);
		var iap = Store(out var box);

		StoreKitBinding.PayForTest("Gold1");
		iap.btnPurchase_Tier1_clicked();          // 1000 G would pass the limit
		Engine.Run(0.5f);
		Assert.Equal(GlobalPilotProfile.player_goldMedal_amount_limit - 500, GlobalPilotProfile.player_goldMedal_amount);
		Assert.StartsWith("Sorry! You cannot own more than", box.messageText.text);

		// Restore asks for confirmation first, and YesButtonClick answers it. With no restorable
		// purchase, the box reports failure and the loading panel is hidden again.
		iap.btnRestore_Purchase_clicked();
		box.YesButtonClick();
		Engine.Run(0.5f);
		Assert.Equal("Unable to restore purchase or no purchase found!", box.messageText.text);
		Assert.False(iap.loadingPanel.activeSelf);
	}

	[Fact]
	public void J44_an_arcade_room_refuses_a_vehicle_two_tiers_above_it()
	{
		var box = Canvas(out var root);
		var loadout = Obj("Loadout", root).AddComponent<LoadoutPanelManager>();
		loadout.sldFuelLoad = UI<Slider>("Fuel", loadout.gameObject);
		loadout.sldGunConv = UI<Slider>("GunConv", loadout.gameObject);
		loadout.SpawnCanvas = Obj("Spawn", root);
		root.SetActive(true);
		// Offline mode lets CreateRoom succeed locally. The room named Arcade_3, together with
		// Arcade difficulty, sets up the tier check that follows.
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("Arcade_3", null, null);
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Arcade;
		LoadoutPanelManager.bypass_loadout_manager = false;
		LoadoutPanelManager.vehicleCode = "US_P47D";
		// Loading the fuel and gun-convergence settings first gives the sliders this vehicle's
		// values before the fuel slider is set to 0.5.
		loadout.LoadFuelSetting();
		loadout.LoadGunConvSettings();
		loadout.sldFuelLoad.value = 0.5f;

		// With the room at tier 3, tier 5 is refused and tier 4 is accepted. The refusal still
		// saves the fuel value under the vehicle code's key, while acceptance also opens the spawn
		// canvas and copies the fuel into GlobalDifficulty.
		Global.PlayerAircraftTierLevel = 5;
		loadout.btnProceed_Clicked();
		Assert.StartsWith("Selected item tier-level is too high", box.messageText.text);
		Assert.False(loadout.SpawnCanvas.activeSelf);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("US_P47D_fuelload"));   // kept per vehicle even so

		Global.PlayerAircraftTierLevel = 4;
		loadout.btnProceed_Clicked();
		Assert.True(loadout.SpawnCanvas.activeSelf);
		Assert.Equal(0.5f, GlobalDifficulty.fuelLoad);
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;   // the static's default, for later tests
	}

	[Fact]
	public void J46_xp_converts_to_gold_within_the_convert_limit()
	{
		PlayFabClientAPI.CreateAccountForTest("pilot@x.com", "secret1");
		PlayFabClientAPI.LoginWithEmailAddress(new LoginWithEmailAddressRequest { Email = "pilot@x.com", Password = "secret1" }, r => { }, e => { });
		// XP converts at 200 XP per gold. For example, 4000 XP gives 20 G, taking gold from 10 to
		// 30, XP from 50000 to 46000, and the conversion limit from 100 to 80.
		GlobalPilotProfile.SetSilverAmount(50000);
		GlobalPilotProfile.SetGoldAmount(10);
		GlobalPilotProfile.SetConvLimit(100);
		var box = Canvas(out var root);
		var convert = Obj("Convert", root).AddComponent<ConvertXPToG>();
		var wallet = Obj("Wallet", root).AddComponent<MedalDisplayWindow_Handler>();
		wallet.goldMedalText = UI<Text>("G", wallet.gameObject);
		wallet.silverMedalText = UI<Text>("XP", wallet.gameObject);
		root.SetActive(true);
		convert.gameObject.SetActive(true);
		wallet.gameObject.SetActive(true);
		Engine.Step(0.02f);

		convert.ConvertXPtoG();                   // the Convert button: an input box opens
		box.inputField.text = "30000";            // over the limit: 150 G > 100 G
		// A refused amount changes nothing, so the second attempt starts again from 10 G, 50000 XP
		// and a 100 G limit.
		box.OKButtonClick();
		Assert.Equal(10, GlobalPilotProfile.player_goldMedal_amount);

		convert.ConvertXPtoG();
		box.inputField.text = "4000";
		box.OKButtonClick();
		// One step lets the wallet refresh its gold text to the new balance.
		Engine.Step(0.02f);

		Assert.Equal(30, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(46000, GlobalPilotProfile.player_silverMedal_amount);
		Assert.Equal(80, GlobalPilotProfile.player_gold_conversion_limit);
		Assert.Equal(30, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.Equal("G 30", wallet.goldMedalText.text);
	}
}
