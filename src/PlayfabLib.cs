using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// The PlayFab client calls of the account and cloud-save screens. Results and errors go to the
/// caller's callbacks when PlayFab answers, on a later frame.
/// </summary>
public class PlayfabLib : MonoBehaviour {

	/// <summary>
	/// A successful login also becomes the signed-in player of PlayfabLogin, so the unit screens use
	/// this account from then on, and PlayfabSOLMENIXLib downloads its saved data.
	/// </summary>
	public void LoginWithEmailAddress(string email, string password, Action<LoginResult> onSuccess, Action<PlayFabError> onError)
	{
		LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest { Email = email, Password = password };
		PlayFabClientAPI.LoginWithEmailAddress(request,
			(result) => {
				PlayfabLogin.playerPlayfabID = result.PlayFabId;
				PlayfabLogin.playerEntityKey = result.EntityToken.Entity;
				PlayfabSOLMENIXLib._downloadAllData = true;
				onSuccess(result);
			},
			onError);
	}

	public void SendRecoverEmail(string email, Action<SendAccountRecoveryEmailResult> onSuccess, Action<PlayFabError> onError)
	{
		SendAccountRecoveryEmailRequest request = new SendAccountRecoveryEmailRequest { Email = email };
		PlayFabClientAPI.SendAccountRecoveryEmail(request, onSuccess, onError);
	}

	/// <summary>
	/// All the signed-in player's data.
	/// </summary>
	public void GetPlayerData(Action<GetUserDataResult> onSuccess, Action<PlayFabError> onError)
	{
		PlayFabClientAPI.GetUserData(new GetUserDataRequest(), onSuccess, onError);
	}

	/// <summary>
	/// Writes the keys given and leaves the player's other keys as they are. Callers only hear of
	/// failures.
	/// </summary>
	public void UpdatePlayerData(Dictionary<string, string> data, Action<PlayFabError> onError)
	{
		UpdateUserDataRequest request = new UpdateUserDataRequest { Data = data };
		PlayFabClientAPI.UpdateUserData(request, (result) => { }, onError);
	}
}
