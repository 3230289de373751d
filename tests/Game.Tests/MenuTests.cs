/*
 * Drives the menu and settings screens frame by frame and checks the static globals and UI text
 * they leave behind. Each test builds its objects inactive, fills the public fields the components
 * read, then activates them, so Unity's Awake and OnEnable run against a complete setup.
 * Engine.Step and Engine.Run advance frames, and Until also sleeps in real time for replies that
 * come over HTTP. The region test starts a game server, points the cloud API URL at it and stops
 * it in finally. Statics that outlive a test, such as the region code, difficulty mode and busy
 * flag, are set first in the tests that read them.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Makes a bare object with one component; Unity's implicit bool on Transform skips SetParent
	/// when no parent is given.
	/// </summary>
	private static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		if (parent) go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	// A slider as the settings screens hold them: 0..1 unless told.
	private static Slider MakeSlider(float max = 1f)
	{
		var s = Make<Slider>("Slider");
		s.maxValue = max;
		// Whole numbers turn on only for ranges above 1, so MakeSlider(5f) gives the quality
		// slider integer steps from 0 to 5, while the default stays a continuous 0..1.
		s.wholeNumbers = max > 1f;
		return s;
	}


	// J02
	[Fact]
	public void Control_and_graphics_settings_are_saved_loaded_by_the_next_game_and_applied()
	{
		// The controls screen stays inactive until every slider and toggle is assigned. The
		// graphics object, by contrast, is active from AddComponent on and gets its fields
		// afterwards.
		var controlsScreen = new GameObject("ControlSettings");
		controlsScreen.SetActive(false);
		var controls = controlsScreen.AddComponent<GlobalInput>();
		controls.rollSlider = MakeSlider(); controls.pitchSlider = MakeSlider(); controls.yawSlider = MakeSlider();
		controls.lookYawSlider = MakeSlider(); controls.lookPitchSlider = MakeSlider();
		controls.rollToggle = Make<Toggle>("t"); controls.pitchToggle = Make<Toggle>("t"); controls.yawToggle = Make<Toggle>("t");
		controls.lookYawToggle = Make<Toggle>("t"); controls.lookPicthToggle = Make<Toggle>("t");
		var graphics = new GameObject("GraphicsSettings").AddComponent<GlobalGraphics>();
		graphics.visibilitySlider = MakeSlider(); graphics.fovSlider = MakeSlider(); graphics.qualitySlider = MakeSlider(5f);
		graphics.realtimeShadowToggle = Make<Toggle>("t"); graphics.volumetricCloudToggle = Make<Toggle>("t"); graphics.simplifyGraphicsToggle = Make<Toggle>("t");
		controlsScreen.SetActive(true);
		Engine.Step(0.02f);

		// Nothing saved yet: the screens show the defaults.
		Assert.Equal(0.5f, controls.lookYawSlider.value);
		Assert.Equal(0.75f, graphics.visibilitySlider.value);
		Assert.True(graphics.volumetricCloudToggle.isOn);

		controls.rollSlider.value = 0.8f;
		controls.pitchToggle.isOn = true;
		controlsScreen.SetActive(false);    // closing the screen saves
		graphics.visibilitySlider.value = 0.5f;
		graphics.qualitySlider.value = 4;
		graphics.simplifyGraphicsToggle.isOn = false;
		// The graphics screen is saved by an explicit call, not by deactivation like the controls
		// screen.
		graphics.SaveSettings();

		// The next game's scene: a culled camera and the two asset groups; GameManager loads the settings.
		GlobalInput.inputAilSense = GlobalInput.inputEleSense = 1f;
		// The live statics are set to values other than the saved ones, so the asserts below pass
		// only if _LoadSettings really reads them back.
		GlobalGraphics.visibility = 1f;
		QualitySettings.SetQualityLevel(0);
		var culling = Make<Camera>("MainCamera").gameObject.AddComponent<CameraLayerCulling>();
		// With a saved visibility of 0.5, the asserts expect a BackgroundMaxDistance of 7500 and
		// half of that, 3750, in the camera's cull distance for this layer 9.
		culling.farLayer = 9;
		GlobalGraphics._LoadSettings();
		GlobalInput._LoadSettings();
		Assert.Equal(0.8f, GlobalInput.inputAilSense);
		// The pitch toggle was switched on before saving, and the elevator sensitivity comes back
		// as -1. Roll keeps its 0.8 slider value.
		Assert.Equal(-1f, GlobalInput.inputEleSense);
		Assert.Equal(0.5f, GlobalGraphics.visibility);
		Assert.Equal(7500f, GlobalGraphics.BackgroundMaxDistance);
		Assert.Equal(3750f, culling.GetComponent<Camera>().layerCullDistances[9]);
		// The saved quality slider value 4 becomes the quality level, replacing the 0 set above.
		Assert.Equal(4, QualitySettings.GetQualityLevel());

		// Hard mode, no low-memory flag and simplified graphics saved off all point to the full
		// asset group. The theory below covers each case that picks the fast group instead.
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
		GlobalGraphics.isLowMemoryDevice = false;
		var loader = LoaderScene();
		Engine.Step(0.02f);
		Assert.True(loader.fullLoadGameObject.activeSelf);
		Assert.False(loader.fastLoadGameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Both asset-group objects are assigned before the manager activates. They start active, and
	/// after the caller's frame one of them is expected to be switched off.
	/// </summary>
	private static ResourceLoaderManager LoaderScene()
	{
		var go = new GameObject("ResourceLoaderManager");
		go.SetActive(false);
		var loader = go.AddComponent<ResourceLoaderManager>();
		loader.fastLoadGameObject = new GameObject("FastLoad");
		loader.fullLoadGameObject = new GameObject("FullLoad");
		go.SetActive(true);
		return loader;
	}

	/// <summary>
	/// Each row turns on one fast-group condition and leaves the other two at full-group values:
	/// Easy mode alone, simplifyGraphic 1 alone, or a low-memory device alone.
	/// </summary>
	[Theory]
	[InlineData(GlobalGamePlayInterface.GameDiffMode.Easy, 0, false)]
	[InlineData(GlobalGamePlayInterface.GameDiffMode.Realistic, 1, false)]
	[InlineData(GlobalGamePlayInterface.GameDiffMode.Realistic, 0, true)]
	public void Easy_mode_simplified_graphics_or_a_low_memory_device_load_the_fast_asset_group(GlobalGamePlayInterface.GameDiffMode mode, int simplify, bool lowMemory)
	{
		GlobalGamePlayInterface.gameDiffMode = mode;
		GlobalGraphics.simplifyGraphic = simplify;
		GlobalGraphics.isLowMemoryDevice = lowMemory;
		var loader = LoaderScene();
		Engine.Step(0.02f);
		Assert.True(loader.fastLoadGameObject.activeSelf);
		Assert.False(loader.fullLoadGameObject.activeSelf);
	}

	// J03: the hangar shows an aircraft that flies on Midway and Oahu; the server panel holds the
	// region dropdown, the stats chain Midway -> Stalingrad -> total, and the game events.
	[Fact]
	public void Choosing_a_region_shows_its_ping_events_and_player_counts_and_a_region_without_rooms_shows_none()
	{
		// Stopping the server in finally means a failed assert does not leave it running for the
		// next test.
		var server = GameServer.Server.Start(0);
		VelnodexCloudAPI.URL = server.Url;
		try
		{
			// busyFlag is static across all NetworkStats, so it is cleared first; after the
			// queries finish it is checked to be false again.
			NetworkStats.busyFlag = false;
			PlayerPrefs.DeleteAll();
			Global.onlineMode = Global.OnlineMode.Survival;
			GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
			Global.TerrainPrefabName = TerrainLib.TerrainID.Terrain_Midway.ToString();
			// The two eu rooms for this game version hold three players in all, Ace and Bolt in
			// room1 and Cobra in room2. That gives the '(3 playing)' expected for Midway and for
			// the sum.
			PhotonNetwork.AddLobbyRoom(CloudRegionCode.eu, Global.composeGameVersion(), "room1", null, "Ace", "Bolt");
			PhotonNetwork.AddLobbyRoom(CloudRegionCode.eu, Global.composeGameVersion(), "room2", null, "Cobra");
			// The event is keyed by the short game version plus the _eu suffix, so after the
			// switch to asia the events text empties.
			server.AddGameEvent(Global.shortGameVersion() + "_eu", "room1", "Convoy raid at Midway");
			ViewAircraft(TerrainLib.TerrainID.Terrain_Midway, TerrainLib.TerrainID.Terrain_Oahu2);

			var panel = new GameObject("ServerPanel");
			panel.SetActive(false);
			// Only midway is a main querier, and it is also the initialNetStats handed to the
			// region controller. total carries isSUm and a NetworkStatsSUM that adds the midway
			// and stalingrad counts into its own text.
			var midway = Stats(panel, TerrainLib.TerrainID.Terrain_Midway, true);
			var stalingrad = Stats(panel, TerrainLib.TerrainID.Terrain_Stalingrad, false);
			var total = Stats(panel, TerrainLib.TerrainID.None, false);
			total.isSUm = true;
			var sum = total.gameObject.AddComponent<NetworkStatsSUM>();
			sum.networkStats = new[] { midway, stalingrad };
			sum.txtSUM = Make<Text>("Sum");
			midway.nextNetworkStats = stalingrad;
			stalingrad.nextNetworkStats = total;
			var events = Make<GameEventManagerScript>("GameEvents", panel.transform);
			events.txtEvents = Make<Text>("Events");
			var region = Make<GlobalGamePlayRegionController>("Region", panel.transform);
			region.dropDownServerSelector = Make<Dropdown>("Dropdown");
			region.dropDownServerSelector.AddOptions(new System.Collections.Generic.List<string> { "US East", "US West", "Asia", "Europe" });
			// This listener is what makes each dropdown value change below call
			// ChangeServerRegion.
			region.dropDownServerSelector.onValueChanged.AddListener(i => region.ChangeServerRegion());
			region.txtPing = Make<Text>("Ping");
			region.initialNetStats = midway.gameObject;
			panel.SetActive(true);

			// Option 3 is 'Europe' in the list above, and the assert shows that it maps to
			// CloudRegionCode.eu.
			region.dropDownServerSelector.value = 3;
			Assert.Equal(CloudRegionCode.eu, GlobalGamePlayRegionController.selected_region_code);
			// Until waits in real time for the HTTP events reply. The following Run gives the
			// stats chain time to finish its queries.
			Until(() => events.txtEvents.text.Length > 0);
			Engine.Run(10f);
			Assert.Equal("(3 playing)", midway.txtText.text);
			Assert.Equal(string.Empty, stalingrad.txtText.text);     // the aircraft can't fly there
			Assert.Equal("(3 playing)", sum.txtSUM.text);
			Assert.EndsWith("ms", region.txtPing.text);
			Assert.Equal("Convoy raid at Midway\n", events.txtEvents.text);

			// Option 2 is 'Asia'. Midway shows 'Updating...' at once, and since no asia rooms or
			// events exist, the counts drop to zero and the events text empties.
			region.dropDownServerSelector.value = 2;
			Assert.Equal("Updating...", midway.txtText.text);
			Until(() => events.txtEvents.text.Length == 0);
			Engine.Run(10f);
			Assert.Equal("(0 playing)", midway.txtText.text);
			Assert.Equal("(0 playing)", sum.txtSUM.text);
			Assert.False(NetworkStats.busyFlag);

			// The next start reads the saved choice back.
			GlobalGamePlayRegionController.selected_region_code = CloudRegionCode.us;
			// The static was just set to us, so reading asia back here proves the new controller
			// restores the choice saved by the switch, not the leftover static.
			var next = new GameObject("RegionNextStart");
			next.SetActive(false);
			var again = next.AddComponent<GlobalGamePlayRegionController>();
			again.dropDownServerSelector = region.dropDownServerSelector;
			again.txtPing = Make<Text>("Ping");
			next.SetActive(true);
			Assert.Equal(CloudRegionCode.asia, GlobalGamePlayRegionController.selected_region_code);
			Assert.Empty(Engine.Errors);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void Vehicle_type_panel_counts_players_for_the_viewed_aircrafts_type_only()
	{
		NetworkStats.busyFlag = false;
		GlobalGamePlayRegionController.selected_region_code = CloudRegionCode.us;
		Global.onlineMode = Global.OnlineMode.Survival;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
		Global.TerrainPrefabName = TerrainLib.TerrainID.None.ToString();
		PhotonNetwork.AddLobbyRoom(CloudRegionCode.us, Global.composeGameVersion(), "room1", null, "Ace", "Bolt");
		ViewAircraft(TerrainLib.TerrainID.Terrain_Midway);   // a land fighter

		var targets = new GameObject("Targets");
		targets.SetActive(false);
		var fighters = Stats(targets, TerrainLib.TerrainID.None, false);
		var tanks = Stats(targets, TerrainLib.TerrainID.None, false);
		var panel = new GameObject("TypePanel");
		panel.SetActive(false);
		// types and goTargets are parallel arrays: index 0 pairs land_fighter with the fighters
		// stats, and index 1 pairs tank with the tanks stats. Only the entry matching the viewed
		// aircraft stays active.
		var byType = panel.AddComponent<EnableDiableByItemType>();
		byType.types = new[] { AircraftInfo.AircraftType.land_fighter, AircraftInfo.AircraftType.tank };
		byType.goTargets = new[] { fighters.gameObject, tanks.gameObject };
		targets.SetActive(true);
		// The active states are asserted with no frame step in between, so the panel sets its
		// targets as it is enabled.
		panel.SetActive(true);

		Assert.True(fighters.gameObject.activeSelf);
		Assert.False(tanks.gameObject.activeSelf);
		Engine.Run(6f);
		// Ace and Bolt in the single us room give '(2 playing)'. The inactive tanks counter is not
		// checked.
		Assert.Equal("(2 playing)", fighters.txtText.text);
		Assert.False(NetworkStats.busyFlag);
	}

	private static NetworkStats Stats(GameObject panel, TerrainLib.TerrainID terrain, bool main)
	{
		// terrain None serves both the sum entry and the per-type counters that are not tied to a
		// map.
		var stats = Make<NetworkStats>("Stats " + terrain, panel.transform);
		stats.terrainID = terrain;
		stats.gameMode = GlobalGamePlayInterface.GameDiffMode.None;   // the mode chosen in the menu
		stats.isMainQuerier = main;
		stats.txtText = Make<Text>("Text");
		return stats;
	}

	// The player views an aircraft in the hangar (ShopManager loads its display model).
	private static void ViewAircraft(params TerrainLib.TerrainID[] terrains)
	{
		// A display prefab is registered whose AircraftInfo lists the given terrains, and
		// ShopManager's fields are filled before the hangar activates and the item is clicked.
		var display = new GameObject("Spitfire");
		var info = display.AddComponent<AircraftInfo>();
		info.playerPrefabName = "SpitfireMk1";
		info.compatibleTerrains = terrains;
		Resources.Add("DisplayModels/Spitfire", Engine.Prefab(display));
		var hangar = new GameObject("Hangar");
		hangar.SetActive(false);
		var shop = hangar.AddComponent<ShopManager>();
		shop.CountryScrollRect = new[] { new GameObject(), new GameObject(), new GameObject(), new GameObject(), new GameObject() };
		var loadout = new GameObject("LoadoutPanel");
		loadout.SetActive(false);
		shop.loadoutPanelManager = loadout.AddComponent<LoadoutPanelManager>();
		shop.loadoutPanelManager.sldFuelLoad = MakeSlider();
		hangar.SetActive(true);
		// Clearing compatibleTerrains means the list comes from this click alone. In the region
		// test Stalingrad is not in it, which is why that counter's text stays empty.
		GlobalGamePlayInterface.compatibleTerrains = null;
		shop.ItemClicked("Spitfire");
	}

	// J04: the game's HUD canvas with the menu and hide-UI buttons.
	[Fact]
	public void Menu_pauses_touch_input_and_the_HUD_and_hide_UI_hides_the_canvases_until_shown_again()
	{
		// These statics start true so the asserts can see the menu and hide-UI switch them off and
		// back on.
		HUDHightLightScript.isActive = GunsightController.isActive = NaviText.isActive = PlayableGunnerManager.showGunRectile = true;
		var touch = Make<TouchInput>("TouchInput");
		var menuGo = new GameObject("MenuManager");
		menuGo.SetActive(false);
		var menu = menuGo.AddComponent<MenuManager>();
		menu.menuPanel = new GameObject("MenuPanel");
		menu.unclickablePanel = new GameObject("UnclickablePanel");
		menu.unclickablePanel.SetActive(false);
		var hide = menuGo.AddComponent<HideUIControl>();
		hide.targetUIObject = new GameObject("UI");
		hide.buttonHideUI = new GameObject("HideUI");
		hide.buttonShowUI = new GameObject("ShowUI");
		hide.buttonShowUI.SetActive(false);
		var hud = Make<ShowHideCanvas>("HUDCanvas");
		hud.canvasGroup = hud.gameObject.AddComponent<CanvasGroup>();
		hide.canvases = new[] { hud };
		menuGo.SetActive(true);
		Engine.Step(0.02f);
		Assert.False(menu.menuPanel.activeSelf);

		// Opening the menu also deactivates the TouchInput object, though the menu holds no
		// reference to it.
		menu.MenuButtonClicked();
		Assert.True(menu.menuPanel.activeSelf && menu.unclickablePanel.activeSelf);
		Assert.False(touch.gameObject.activeSelf);
		Assert.False(HUDHightLightScript.isActive || GunsightController.isActive);
		// The flag is set by hand so the assert after Return proves the menu clears it.
		DisableCameraMovement.disableCameraMovement = true;
		menu.ReturnButtonClicked();
		Assert.False(menu.menuPanel.activeSelf || menu.unclickablePanel.activeSelf);
		Assert.True(touch.gameObject.activeSelf && HUDHightLightScript.isActive && GunsightController.isActive);
		Assert.False(DisableCameraMovement.disableCameraMovement);

		// HideUI swaps the two buttons, hides the target UI and sets the HUD alpha to 0. Calling
		// ShowCanvas on the HUD alone restores alpha 1 and the three overlay flags.
		hide.HideUI();
		Assert.False(hide.targetUIObject.activeSelf || hide.buttonHideUI.activeSelf);
		Assert.True(hide.buttonShowUI.activeSelf);
		Assert.Equal(0f, hud.canvasGroup.alpha);
		Assert.False(GunsightController.isActive || NaviText.isActive || PlayableGunnerManager.showGunRectile);
		hud.ShowCanvas();
		Assert.Equal(1f, hud.canvasGroup.alpha);
		Assert.True(GunsightController.isActive && NaviText.isActive && PlayableGunnerManager.showGunRectile);
		Assert.Empty(Engine.Errors);
	}

	// J04: MainUI entered after GameManager failed to connect, with a loading panel and a link button.
	[Fact]
	public void MainUI_shows_the_stored_network_error_the_loading_texts_and_opens_a_tapped_link()
	{
		var canvas = new GameObject("Canvas");
		var box = canvas.AddComponent<MessageBoxCaller>();
		box.boxPanel = new GameObject("MessageBox");
		box.messageText = Make<Text>("Text");
		box.okButton = new GameObject("OK"); box.yesButton = new GameObject("Yes");
		box.noButton = new GameObject("No"); box.cancelButton = new GameObject("Cancel");
		box.inputField = Make<InputField>("Input");
		box.boxPanel.SetActive(false);
		NetworkIssueController.networkErrorString = DisconnectCause.ExceptionOnConnect.ToString();   // as GameManager stored it
		// Added active, so on the first frame it reads the stored error, opens the message box
		// with it and clears the static.
		Make<NetworkIssueController>("NetworkIssue", canvas.transform);
		var loadingGo = new GameObject("LoadingPanel");
		loadingGo.SetActive(false);
		var loading = loadingGo.AddComponent<LoadingPanelController>();
		loading.TextDetailLoading = Make<Text>("Detail");
		var handler = loadingGo.AddComponent<LoadingHandler>();
		handler.loadingBar = MakeSlider();
		handler.loadingPercentage = Make<Text>("Percent");
		var link = Make<OpenURLOnTap>("WebsiteLink");
		link.URL = GlobalDist.WebsiteURL;
		link.buttonName = "tapWebsite";
		link.platform = GlobalDist.platDist;
		Engine.Step(0.02f);

		Assert.True(box.boxPanel.activeSelf);
		Assert.StartsWith("Failed To Connect to game server.", box.messageText.text);
		Assert.Equal(string.Empty, NetworkIssueController.networkErrorString);

		// A stale static detail text is set before the panel activates; activation blanks the Text
		// instead of showing it.
		LoadingPanelController.detailLoadingText = "old";
		loadingGo.SetActive(true);
		Assert.Equal(string.Empty, loading.TextDetailLoading.text);
		var asset = new GameObject("Terrain_Midway");
		Resources.Add("Terrains/Terrain_Midway", Engine.Prefab(asset));
		var slow = new GameObject("TerrainLoader");
		slow.SetActive(false);
		var slowLoader = slow.AddComponent<ResourceLoaderSlow>();
		slowLoader.assetPath = "Terrains/";
		slowLoader.assetName = "Terrain_Midway";
		slowLoader.displayText = "Loading terrain";
		// The slow loader builds its path from assetPath and assetName, so it instantiates the
		// registered terrain prefab as its only child. Its displayText becomes the panel's detail
		// line after one frame.
		slow.SetActive(true);
		// LoadingProgress is started by hand; after 11 s the bar is full at 1 and the text reads
		// '100%'.
		handler.LoadingProgress();
		Engine.Step(0.02f);
		Assert.Equal("Loading terrain", loading.TextDetailLoading.text);
		Engine.Run(11f);
		Assert.Equal(1, slow.transform.childCount);
		Assert.Equal(1f, handler.loadingBar.value);
		Assert.Equal("100%", handler.loadingPercentage.text);

		// A tap whose name differs from the link's buttonName opens nothing. Only 'tapWebsite'
		// opens the website URL, once.
		link.gameObject.BroadcastMessage("TouchTap", "tapChat", SendMessageOptions.DontRequireReceiver);
		Assert.Empty(Engine.OpenedURLs);
		link.gameObject.BroadcastMessage("TouchTap", "tapWebsite", SendMessageOptions.DontRequireReceiver);
		Assert.Equal(new[] { GlobalDist.WebsiteURL }, Engine.OpenedURLs);
		Assert.Empty(Engine.Errors);
	}
}
