/*
 * These tests drive the account, sign-in, callsign, cloud-save and fraud flows end to end against
 * a GameServer started for each test instance, plus the PlayFab client API. xUnit builds a new
 * instance per test, so the constructor and Dispose bracket every test: statics that outlive a
 * test are reset first, and afterwards the server is stopped and the platform distribution put
 * back. A test usually builds the menu root with Canvas, adds panels and controllers to it,
 * answers prompts through Type, and then checks static fields, saved values and what the server
 * recorded. CloudSave and PlayerData read back what the web save and PlayFab hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs J36–J41: accounts, Google Play sign-in, callsign and profile, cloud save and restore, fraud checks.
public class AccountTests : GameTest, IDisposable
{
	/// <summary>
	/// The web account calls below get the password hashed with GlobalSecurity.Sha256, while the
	/// panels get it typed in plain form, so these tests rely on the panels producing the same
	/// hash.
	/// </summary>
	const string Email = "ace@mail.example", Password = "secret1";
	/// <summary>
	/// Each test gets its own server because xUnit creates a fresh instance per test; its Url is
	/// handed to the web API and other components.
	/// </summary>
	readonly GameServer.Server server = GameServer.Server.Start(0);
	/// <summary>
	/// Captured at construction so Dispose can restore GlobalDist.platDist, which the Google Play
	/// theory overwrites.
	/// </summary>
	readonly GlobalDist.PlatformDistribution platDist = GlobalDist.platDist;

	public AccountTests()
	{
		// Points the web API at this test's server before any component is created.
		VelnodexCloudAPI.URL = server.Url;
		// These statics survive from one test to the next, so clearing them keeps one test's
		// token, login ids or upload flags out of the next.
		VelnodexCloudDataStorageManager.access_token = null;
		PlayfabLogin.playerPlayfabID = null;
		PlayfabLogin.playerEntityKey = null;
		GameCenterController.playerID = string.Empty;
		PlayfabSOLMENIXLib._downloadAllData = PlayfabSOLMENIXLib._uploadAllData = PlayfabSOLMENIXLib._uploadAllData_fast = false;
		PlayfabSOLMENIXLib.uploading_data = PlayfabSOLMENIXLib.prevent_download_data = false;
		// Reset to 1 because the device test raises the limit to 3.
		PlayfabDeviceNumLimitController.max_device_login_limit = 1;
	}

	public void Dispose()
	{
		server.Stop();
		GlobalDist.platDist = platDist;
	}

	// ---- J36 ----

	[Fact]
	public void Signing_in_keeps_the_web_account_and_loads_its_cloud_save_into_MainUI()
	{
		// The web account is created directly, so the panel only exercises sign-in.
		Wait(new SOLMENIXAccountWWW().AccountSignUp(Email, GlobalSecurity.Sha256(Password)));
		var box = Canvas();
		// The ownership component gets the server URL, and the test later expects exactly one
		// owned device recorded by this sign-in.
		box.gameObject.AddComponent<OwnershipManager>().DB_url = server.Url;
		var login = Panel<PlayerLoginPanelController>(box, "Login");
		login.gameObject.AddComponent<VelnodexCloudDataStorageManager>();
		// Steps one frame so the new components have run before the fields are filled.
		Engine.Step(0.02f);

		login.inputEmail.text = Email;
		login.inputPassword.text = Password;
		login.btnSignIn_OnClick();
		Until(() => Application.loadedLevelName == "MainUI");

		Assert.Equal("MainUI", Application.loadedLevelName);
		Assert.Equal(Email, PlayerPrefs.GetString("SignInEmail"));
		Assert.Equal(32, VelnodexCloudDataStorageManager.access_token.Length);
		Assert.Single(server.OwnedDevices);
	}

	[Fact]
	public void A_wrong_password_is_refused_and_a_recovery_mail_can_be_asked_for()
	{
		Wait(new SOLMENIXAccountWWW().AccountSignUp(Email, GlobalSecurity.Sha256(Password)));
		var box = Canvas();
		var login = Panel<PlayerLoginPanelController>(box, "Login");
		login.gameObject.AddComponent<VelnodexCloudDataStorageManager>();
		Engine.Step(0.02f);

		login.inputEmail.text = Email;
		// This differs from Password, so the sign-in must be refused.
		login.inputPassword.text = "secret2";
		login.btnSignIn_OnClick();
		Until(() => box.messageText.text.StartsWith("Wrong"));
		Assert.Equal("Wrong email or password!. Try again!", box.messageText.text);
		// A refusal leaves no token behind and keeps the sign-in button available for another try.
		Assert.Null(VelnodexCloudDataStorageManager.access_token);
		Assert.True(login.btnSignIn.gameObject.activeSelf);

		// The recovery prompt takes the email through the message box, and the server should
		// record a single mail to that address.
		login.btnForgotPassword_OnClick();
		Type(box, Email);
		Until(() => box.messageText.text.StartsWith("Your password has been reset"));
		Assert.Equal(Email, server.Mails.Single().To);
	}

	[Fact]
	public void PlayFab_email_login_keeps_the_credentials_and_logout_forgets_them()
	{
		// The returned id is what PlayfabLogin must hold after the panel logs in.
		string id = PlayFabClientAPI.CreateAccountForTest(Email, Password);
		var services = new GameObject("PlayFab");
		services.AddComponent<PlayfabLib>();
		services.AddComponent<PlayfabLogin>();
		var panel = Panel<LoginSOLMENIXAccountPanelController>(Canvas(), "Account");
		Engine.Step(0.02f);

		panel.txtEmailAddress.text = Email;
		panel.txtPassword.text = Password;
		panel.btnLoginAccount();
		Until(() => Application.loadedLevelName == "MainUI");

		Assert.Equal(id, PlayfabLogin.playerPlayfabID);
		// A successful login keeps the email locally and sets the flag that asks for a full
		// download.
		Assert.Equal(Email, LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail());
		Assert.True(PlayfabSOLMENIXLib._downloadAllData);

		// A fresh panel performs the logout, which must request quit, log the client out and drop
		// the locally saved credentials.
		Panel<LoginSOLMENIXAccountPanelController>(Canvas(), "Account").btnLogoutAccount();
		Assert.True(Engine.QuitRequested);
		Assert.False(PlayFabClientAPI.IsClientLoggedIn());
		Assert.False(LoginSOLMENIXAccountPanelController.IsSavedEmailPasswordLocally());
	}

	[Fact]
	public void A_forced_single_device_check_moves_the_other_devices_out_and_an_evicted_device_quits()
	{
		var services = new GameObject("PlayFab");
		var lib = services.AddComponent<PlayfabLib>();
		// The player is logged in without email, and the entity key is awaited before any player
		// data is written.
		services.AddComponent<PlayfabLogin>().LoginPlayfab();
		Until(() => PlayfabLogin.playerEntityKey != null);
		// Two other devices are seeded in the comma-terminated list format the assertions below
		// also use.
		lib.UpdatePlayerData(new Dictionary<string, string> { { "device_login_list", "phone1,phone2," } }, null);
		// With three allowed, moving the two phones out can only come from the forced
		// single-device setting, and the later check shows that setting leaves the limit at 3.
		PlayfabDeviceNumLimitController.max_device_login_limit = 3;   // the title allows three devices

		var box = Canvas();
		Panel<PlayfabDeviceNumLimitController>(box, "DeviceCheck").playfablib = lib;
		Panel<ForceSingleDeviceLoginOnEnable>(box, "Settings");
		Engine.Run(0.1f);

		var data = PlayerData(lib);
		// The other devices end up in the logout list and only this device stays logged in.
		Assert.Equal("phone1,phone2,", data["device_logout_list"]);
		Assert.Equal(GlobalSecurity.DeviceID() + ",", data["device_login_list"]);
		Assert.Equal(3, PlayfabDeviceNumLimitController.max_device_login_limit);

		// Putting this device's own id in the logout list acts as another device taking over;
		// after 2.1 s of engine time the warning must show, and OK must quit.
		lib.UpdatePlayerData(new Dictionary<string, string> { { "device_logout_list", GlobalSecurity.DeviceID() + "," } }, null);
		Engine.Run(2.1f);
		Assert.StartsWith("Another device is using your game account!", box.messageText.text);
		box.OKButtonClick();
		Assert.True(Engine.QuitRequested);
	}

	// ---- J37 ----

	[Fact]
	public void Signing_up_creates_the_web_account_then_signs_in()
	{
		var box = Canvas();
		var login = Panel<PlayerLoginPanelController>(box, "Login");
		login.gameObject.AddComponent<VelnodexCloudDataStorageManager>();
		// The login panel starts hidden, and the sign-up panel is wired to its inputs so the new
		// credentials are passed on to sign-in.
		login.gameObject.SetActive(false);
		var signUp = Panel<AccountCreatePanelController>(box, "SignUp");
		signUp.panelPlayerLogin = login.gameObject;
		signUp.txtEmailSignIn = login.inputEmail;
		signUp.txtPasswordSignIn = login.inputPassword;

		signUp.txtEmail.text = Email;
		signUp.txtPassword.text = signUp.txtConfirmPassword.text = Password;
		signUp.btnSignUp_OnClick();
		// Sign-up first shows the agreement panel and only continues once it is accepted.
		Assert.True(signUp.panelAgreement.activeSelf);
		signUp.btnAgree_OnClick();
		Until(() => Application.loadedLevelName == "MainUI");

		Assert.Equal("MainUI", Application.loadedLevelName);
		Assert.Equal(Email, PlayerPrefs.GetString("SignInEmail"));
		Assert.NotNull(VelnodexCloudDataStorageManager.access_token);
		// A successful sign-up marks the account as linked with the float 1.
		Assert.Equal(1f, VelnodexCloud.GetFloat("AccountLinked"));
	}

	[Fact]
	public void Linking_refuses_an_empty_email_then_links_email_and_password_to_the_PlayFab_player()
	{
		var box = Canvas();
		new GameObject("PlayFab").AddComponent<PlayfabLogin>().LoginPlayfab();
		Until(() => PlayFabClientAPI.IsClientLoggedIn());
		var link = Panel<CreateSOLMENIXAccountManager>(box, "Link");

		link.txtPassword.text = link.txtConfirmNewPassword.text = Password;
		// With passwords filled but no email, the request is refused before anything is sent.
		link.btnSubmit_OnClick();
		Assert.Equal("Email address cannot be blank!", box.messageText.text);

		link.txtEmailAddress.text = Email;
		link.btnSubmit_OnClick();
		// After a valid submit the panel hides itself and the email is saved locally.
		Until(() => !link.gameObject.activeSelf);
		Assert.Equal("SOLMENIX Account create successfully.", box.messageText.text);
		Assert.Equal(Email, LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail());
	}

	// ---- J38 ----

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Google_Play_sign_in_leads_on_to_the_PlayFab_login(bool googlePlayer)
	{
		// The GOO distribution makes the Google Play path apply.
		GlobalDist.platDist = GlobalDist.PlatformDistribution.GOO;
		// In the true case a signed-in Google player exists; in the false case there is none and
		// the flow must fall back to a guest.
		if (googlePlayer) Prime31.PlayGameServices.SignInForTest("Red Baron", "g-1001");
		Canvas();
		var login = new GameObject("PlayFab").AddComponent<PlayfabLogin>();
		var google = new GameObject("GooglePlay");
		// The object stays inactive while playfabLogin is assigned, because Unity defers Awake and
		// OnEnable of components on an inactive object until it is activated.
		google.SetActive(false);
		google.AddComponent<AndroidGameCircleController>().playfabLogin = login;
		google.SetActive(true);

		Engine.Run(3.1f);
		Until(() => PlayfabLogin.playerPlayfabID != null);

		Assert.True(PlayFabClientAPI.IsClientLoggedIn());
		// Without a Google player the id stays empty and the callsign stays Guest.
		Assert.Equal(googlePlayer ? "g-1001" : "", GameCenterController.playerID);
		Assert.Equal(googlePlayer ? "Red Baron" : "Guest", GlobalPilotProfile.profileCallsign);
	}

	// ---- J39 ----

	[Fact]
	public void A_taken_callsign_is_refused_a_free_one_registered_and_the_profile_shows_it()
	{
		var box = Canvas();
		// Registers SkyKing as another player's callsign; typing "skyking" later is refused, so
		// the taken-check ignores letter case.
		Wait(UnityEngine.Object.FindObjectOfType<VelnodexCloudAPI>().RegisterCallsign("SkyKing"));   // another player's
		var profile = Panel<PlayerProfilePanel_setText>(box, "Profile");
		var register = Panel<RegisterPanelController>(profile, "Register");
		Engine.Step(0.02f);

		register.PromptForCallsign();
		Type(box, "skyking");
		Until(() => box.messageText.text.StartsWith("This callsign is taken"));
		// A refused callsign leaves the profile unchanged.
		Assert.Equal("Guest", GlobalPilotProfile.profileCallsign);

		register.PromptForCallsign();
		Type(box, "Maverick7");
		Until(() => box.messageText.text == "Your callsign has changed!");
		// Toggling the panel off and on runs OnDisable and OnEnable again, which is how the
		// profile texts pick up the new callsign.
		profile.gameObject.SetActive(false);
		profile.gameObject.SetActive(true);
		Engine.Step(0.02f);

		Assert.Equal("Maverick7", profile.callSignText.text);
		// Max G shows 4.00 here, with no profileMaxG saved in this test.
		Assert.Equal("Max G: 4.00", profile.maxGText.text);
		Assert.True(profile.btnLogin.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("Ace_Pilot", "Callsign cannot have following characters")]
	[InlineData("Ace((Pilot", "Callsign cannot have repeated special characters")]
	[InlineData("Ace", "Callsign requires minimum 6 characters")]
	[InlineData("TheBastard", "You have entered a prohibited word")]
	public void A_callsign_that_breaks_a_rule_is_refused(string callsign, string message)
	{
		var box = Canvas();
		var register = Panel<RegisterPanelController>(Panel<PlayerProfilePanel_setText>(box, "Profile"), "Register");
		register.PromptForCallsign();
		Type(box, callsign);
		Assert.StartsWith(message, box.messageText.text);
		Assert.Equal("Guest", GlobalPilotProfile.profileCallsign);
	}

	[Fact]
	public void The_online_profile_is_registered_with_the_encoded_password()
	{
		var box = Canvas();
		var register = Panel<RegisterPanelController>(Panel<PlayerProfilePanel_setText>(box, "Profile"), "Register");
		register.PromptForEmail();
		// The mixed-case email is stored as the lowercase Email, and the password prompt appears
		// straight after it.
		Type(box, "Ace@Mail.example");
		Assert.Equal("Please create a password", box.messageText.text);
		Type(box, Password);
		Until(() => box.messageText.text.StartsWith("Profile registered"));

		Assert.Equal(Email, GlobalPilotProfile.profileEmail);
		// The saved profilePassword is the StringEnc form of the typed password, and the loading
		// panel is hidden afterwards.
		Assert.Equal(GlobalSecurity.StringEnc(Password), VelnodexCloud.GetString("profilePassword"));
		Assert.False(register.UILoadingPanel.activeSelf);
	}

	[Fact]
	public void A_promo_code_typed_as_callsign_gives_its_gold_once()
	{
		// The server knows one promo code worth 50 gold; typing "promocode" as the callsign
		// switches to the promo prompt.
		server.AddPromoCode("WINGS50", "50");
		var box = Canvas();
		GlobalPilotProfile.SetGoldAmount(10);
		var register = Panel<RegisterPanelController>(Panel<PlayerProfilePanel_setText>(box, "Profile"), "Register");
		register.FreeGoldMan = Panel<PromoCodeController>(box, "FreeGoldMan").gameObject;

		// The same code is entered twice: the first time grants 50 (10 becomes 60), the second is
		// refused, so the final 60 shows the gold was given once.
		for (int i = 0; i < 2; i++)
		{
			register.PromptForCallsign();
			Type(box, "promocode");
			Assert.Equal("Please type your promo code", box.messageText.text);
			Type(box, "WINGS50");
			Until(() => box.messageText.text != "Please type your promo code");
			Assert.Equal(i == 0 ? "You have received 50 G(GOLD)." : "This promo code is not valid or has been used.", box.messageText.text);
		}
		Assert.Equal(60, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.Empty(Engine.Errors);
	}

	// ---- J40 ----

	[Fact]
	public void Auto_save_uploads_the_settings_again_when_one_changes()
	{
		Wait(new SOLMENIXAccountWWW().AccountSignUp(Email, GlobalSecurity.Sha256(Password)));
		// A token is fetched directly so the storage manager can save without going through the
		// login panel.
		VelnodexCloudDataStorageManager.access_token = Wait(new SOLMENIXAccountWWW().AccountSignIn(Email, GlobalSecurity.Sha256(Password))).text;
		var box = Canvas();
		box.gameObject.AddComponent<VelnodexCloudDataStorageManager>().enableAutoSave = true;
		VelnodexCloud.SetInt("WelcomeTutorialFinished", 1);

		// The first automatic upload must carry WelcomeTutorialFinished=1; setting gold to 70 and
		// running two more seconds must produce another upload with the new value.
		Engine.Run(2.05f);
		Until(() => CloudSave().Contains("WelcomeTutorialFinished=1"));
		GlobalPilotProfile.SetGoldAmount(70);
		Engine.Run(2f);
		Until(() => CloudSave().Contains("player_goldMedal_amount=70"));

		Assert.Contains("player_goldMedal_amount=70", CloudSave());
		// The save manager records its success in this PlayerPrefs key.
		Assert.Equal(1, PlayerPrefs.GetInt("SOLMENIXSaveDataSucceed"));
	}

	[Fact]
	public void Restore_rewrites_the_settings_from_the_last_save_and_uploads_them_to_PlayFab()
	{
		var box = Canvas();
		box.gameObject.AddComponent<VelnodexCloudAPIAccess>();
		var cloud = PlayFabSync(box);
		new GameObject("PlayFab").AddComponent<PlayfabLogin>().LoginPlayfab();
		Until(() => PlayFabClientAPI.IsClientLoggedIn());
		// The key is built from the first aircraft name plus "_Engine", one of the settings a
		// restore must bring back.
		string engine = AircraftLockUnlock.aircraftList[0] + "_Engine";
		VelnodexCloud.SetInt(engine, 3);
		VelnodexCloud.SetString("profileCallsign", "Maverick7");
		VelnodexCloud.SetFloat("profileMaxG", 6f);
		// A labelled transaction is saved on the server, and the local settings are wiped only
		// after the server holds exactly one transaction.
		box.SendMessage(VelnodexCloudAPIAccess.SaveTransactionData, "Before reinstall");
		Until(() => server.Transactions.Count == 1);
		VelnodexCloud.DeleteAll();

		box.GetComponent<VelnodexCloudDataSaveRestoreManager>().btnAutoRestore_click();
		// Yes confirms the restore prompt; note the leading space in the success message.
		box.YesButtonClick();
		Engine.Run(5f);
		Until(() => box.messageText.text == " Data restored successfully.");

		Assert.Equal(" Data restored successfully.", box.messageText.text);
		Assert.Equal(3, VelnodexCloud.GetInt(engine));
		Assert.Equal("Maverick7", GlobalPilotProfile.profileCallsign);
		// The restored values are also uploaded to PlayFab as strings, so the int 3 becomes "3"
		// and the float 6 becomes "6".
		var data = PlayerData(cloud);
		Assert.Equal("3", data[engine]);
		Assert.Equal("6", data["profileMaxG"]);
	}

	// The save another device of Google player g-1001 made.
	void SaveFromAnotherDevice(string floats)
	{
		// Posts a save as a different device with the same player id; each data field uses the
		// braced key=value form, and floats lets the theories vary the float part.
		var form = new WWWForm();
		form.AddField("playerID", "g-1001");
		form.AddField("deviceid", "other-device");
		form.AddField("data_int", "{usa_profile_victory=12}");
		form.AddField("data_float", floats);
		form.AddField("data_string", "{profileCallsign=Maverick7}");
		Wait(new WWW(server.Url + "SaveTransactionDataPost.php", form));
	}

	[Fact]
	public void Restore_falls_back_to_the_player_id_when_this_device_has_no_save()
	{
		var box = Canvas();
		// This device has no save of its own, so the restore must find the other device's save
		// through the stored player id.
		GameCenterController.SavePlayerID("g-1001");
		SaveFromAnotherDevice("{profileMaxG=5}");

		box.GetComponent<VelnodexCloudDataSaveRestoreManager>().btnAutoRestore_click();
		box.YesButtonClick();
		Until(() => VelnodexCloudDataSaveRestoreManager.didRestoreFromVelnodexCloud);

		Assert.Equal(12, VelnodexCloud.GetInt("usa_profile_victory"));
		Assert.Equal("Maverick7", GlobalPilotProfile.profileCallsign);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("{}", true)]                    // a player with no float values
	[InlineData("{profileMaxG=five}", false)]   // a save that cannot be read
	public void Restore_replaces_this_devices_data_only_with_a_save_it_can_read(string floats, bool readable)
	{
		var box = Canvas();
		GameCenterController.SavePlayerID("g-1001");
		VelnodexCloud.SetInt("usa_profile_victory", 3);
		SaveFromAnotherDevice(floats);

		box.GetComponent<VelnodexCloudDataSaveRestoreManager>().btnAutoRestore_click();
		box.YesButtonClick();
		Until(() => box.messageText.text.StartsWith(" Data restored") || box.messageText.text.StartsWith("Auto Data Restore Failed"));

		Assert.Equal(readable, box.messageText.text.StartsWith(" Data restored"));
		Assert.Equal(readable ? 12 : 3, VelnodexCloud.GetInt("usa_profile_victory"));
	}

	[Fact]
	public void A_new_PlayFab_login_downloads_what_the_full_upload_saved()
	{
		PlayFabClientAPI.CreateAccountForTest(Email, Password);
		var box = Canvas();
		var lib = PlayFabSync(box);
		string plane = AircraftLockUnlock.aircraftList[1];
		VelnodexCloud.SetInt(plane, 1);
		VelnodexCloud.SetInt(plane + "_Weapon", 2);
		lib.LoginWithEmailAddress(Email, Password, r => { }, null);
		Until(() => PlayFabClientAPI.IsClientLoggedIn());
		// The full-upload flag starts the upload, and uploading_data going false marks its end.
		PlayfabSOLMENIXLib._uploadAllData = true;
		Engine.Step(0.02f);
		Until(() => !PlayfabSOLMENIXLib.uploading_data);

		// Wiping local data and forgetting the credentials makes the second login behave like a
		// new device, which must download the uploaded values.
		VelnodexCloud.DeleteAll();   // another device
		PlayFabClientAPI.ForgetAllCredentials();
		lib.LoginWithEmailAddress(Email, Password, r => { }, null);
		Until(() => VelnodexCloud.HasKey(plane + "_Weapon"));

		Assert.Equal(1, VelnodexCloud.GetInt(plane));
		Assert.Equal(2, VelnodexCloud.GetInt(plane + "_Weapon"));
		Assert.False(PlayfabSOLMENIXLib.failure_detected);
	}

	[Fact]
	public void Restoring_the_profile_signs_in_with_email_and_password_and_loads_the_cloud_save()
	{
		Wait(new SOLMENIXAccountWWW().AccountSignUp(Email, GlobalSecurity.Sha256(Password)));
		string token = Wait(new SOLMENIXAccountWWW().AccountSignIn(Email, GlobalSecurity.Sha256(Password))).text;
		var box = Canvas();
		VelnodexCloud.SetInt("usa_profile_victory", 9);
		// The cloud save holds 9 victories before local data is wiped, so the only source for 9
		// afterwards is the restore.
		Wait(new SOLMENIXAccountWWW().AccountSaveData(token));
		VelnodexCloud.DeleteAll();
		box.gameObject.AddComponent<VelnodexCloudDataStorageManager>();
		var restore = Panel<RestoreProfileController>(box, "Restore");

		restore.PromptForRestoreProfile();
		// The restore prompt is confirmed, then asks for the email, then for the password, and
		// ends by loading MainUI.
		box.YesButtonClick();
		Type(box, Email);
		Assert.Equal("Please type your password", box.messageText.text);
		Type(box, Password);
		Until(() => Application.loadedLevelName == "MainUI");

		Assert.Equal(9, VelnodexCloud.GetInt("usa_profile_victory"));
		// Both the saved value and the in-memory profile field must show the restored count.
		Assert.Equal(9, GlobalPilotProfile.usa_profile_victory);
	}

	// ---- J41 ----

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void A_reported_device_is_suspended_and_wiped_unless_it_is_VIP(bool vip)
	{
		if (vip) server.AddVip(GlobalSecurity.DeviceID());
		var box = Canvas();
		// The fraud report goes through SendMessage, and the server is polled until its fraud
		// check for this device returns non-empty text.
		box.gameObject.AddComponent<VelnodexCloudAPIAccess>().SendMessage(VelnodexCloudAPIAccess.FraudReport, "gold 900 in a minute");
		Until(() => Wait(new WWW(server.Url + "FraudCheck.php?deviceid=" + GlobalSecurity.DeviceID())).text != "");
		// The 900 gold is what a wipe should remove and what VIP status should keep.
		GlobalPilotProfile.SetGoldAmount(900);
		box.gameObject.AddComponent<AntiArtMoneyCheat>();
		var fraud = Panel<AntiFraudManager>(box, "AntiFraud");
		fraud.customerSupportController = Panel<CustomerSupportController>(box, "Support");
		Until(() => box.boxPanel.activeSelf && box.messageText.text.StartsWith("Your game account"), vip ? 100 : 400);
		Engine.Step(0.02f);   // AntiArtMoneyCheat reloads the wallet from the (wiped) save

		// A VIP device keeps its 900 gold; any other device drops to 0, gets a support mail link
		// carrying the callsign Guest in its subject, and quits.
		Assert.Equal(vip, AntiFraudManager.flagVIP);
		Assert.Equal(vip ? 900 : 0, GlobalPilotProfile.player_goldMedal_amount);
		if (vip) return;
		box.YesButtonClick();
		Assert.StartsWith("mailto:support@game-help.example?subject=Callsign:%20Guest", Engine.OpenedURLs.Single());
		Assert.True(Engine.QuitRequested);
	}

	// ---- helpers ----

	// The root of the menu: the message box, with the cloud-save tables and the web API beside it.
	static MessageBoxCaller Canvas()
	{
		// Every test builds its menu root here, with the save/restore manager and web API on the
		// same object as the message box.
		var box = Panel<MessageBoxCaller>(null, "Canvas");
		box.gameObject.AddComponent<VelnodexCloudDataSaveRestoreManager>();
		box.gameObject.AddComponent<VelnodexCloudAPI>();
		// These flags are static, so they are cleared here; rereading the profile from prefs keeps
		// GlobalPilotProfile in step with the stored values.
		AntiFraudManager.flagVIP = false;
		VelnodexCloudDataSaveRestoreManager.didRestoreFromVelnodexCloud = false;
		GlobalPilotProfile._ReadDataFromPrefs();
		return box;
	}


	static PlayfabLib PlayFabSync(Component parent)
	{
		// Returns the PlayfabLib found on the same object as the sync component.
		var sync = Panel<PlayfabSOLMENIXLib>(parent, "PlayFabSync");
		return sync.GetComponent<PlayfabLib>();
	}

	static void Type(MessageBoxCaller box, string text)
	{
		// Every prompt in these tests is answered this way: fill the shared input field, then
		// press OK.
		box.inputField.text = text;
		box.OKButtonClick();
	}



	string CloudSave()
	{
		// Reads the web save with whatever token is currently stored, as a key=value text the
		// tests search.
		return Wait(new SOLMENIXAccountWWW().AccountLoadData(VelnodexCloudDataStorageManager.access_token)).text;
	}

	static Dictionary<string, string> PlayerData(PlayfabLib lib)
	{
		Dictionary<string, string> data = null;
		// The success callback turns PlayFab's records into plain key/value strings, and the
		// method returns only once that has happened.
		lib.GetPlayerData(r => data = r.Data.ToDictionary(p => p.Key, p => p.Value.Value), e => { });
		Until(() => data != null);
		return data;
	}
}
