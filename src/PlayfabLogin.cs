using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.EntityModels;

/// <summary>
/// Logs the player in to PlayFab once Google Play sign-in has ended: LoginWithGameCenterAccount
/// carries the Google player id, LoginPlayfab comes when there is none. An email login saved on this
/// device (LoginSOLMENIXAccountPanelController) is used first, so that account stays signed in.
/// </summary>
public class PlayfabLogin : MonoBehaviour {

	/// <summary>
	/// The signed-in player; the entity key stays null until the first successful login.
	/// </summary>
	public static string playerPlayfabID;
	public static EntityKey playerEntityKey;

	/// <summary>
	/// Anonymous login with this device's id; the first one creates the account.
	/// </summary>
	public void LoginPlayfab()
	{
		if (LoginWithSavedEmail()) {
			return;
		}
		LoginWithAndroidDeviceIDRequest request = new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = GlobalSecurity.DeviceID(), CreateAccount = true };
		PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnPlayFabGenericFailure);
	}

	/// <summary>
	/// Login with the Google Play player id as the account's custom id; the first one creates the
	/// account.
	/// </summary>
	public void LoginWithGameCenterAccount(string playerId)
	{
		if (LoginWithSavedEmail()) {
			return;
		}
		LoginWithCustomIDRequest request = new LoginWithCustomIDRequest { CustomId = playerId, CreateAccount = true };
		PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnPlayFabGenericFailure);
	}

	bool LoginWithSavedEmail()
	{
		if (!LoginSOLMENIXAccountPanelController.IsSavedEmailPasswordLocally()) {
			return false;
		}
		LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest {
			Email = LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail(),
			Password = LoginSOLMENIXAccountPanelController.ReadLocallySavedPassword()
		};
		PlayFabClientAPI.LoginWithEmailAddress(request, OnLoginSuccess, OnPlayFabGenericFailure);
		return true;
	}

	void OnLoginSuccess(LoginResult result)
	{
		playerPlayfabID = result.PlayFabId;
		playerEntityKey = result.EntityToken.Entity;
		PlayfabSOLMENIXLib._downloadAllData = true;	// the player's saved data, by PlayfabSOLMENIXLib
		Debug.Log("PlayFab login: " + playerPlayfabID + (result.NewlyCreated ? " (new account)" : ""));
	}

	public void OnPlayFabGenericFailure(PlayFabError error)
	{
		Debug.LogError(error.GenerateErrorReport());
	}
}
