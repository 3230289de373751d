/*
 * Validates a new-account form and, when a PlayFab client session already exists, adds an email,
 * password and derived username to that session's account. btnSubmit_OnClick checks the password,
 * then the email, then the confirmation, and stops at the first failure with a message box before
 * handing off to SubmitNewPassword. On success the request saves the credentials locally through
 * LoginSOLMENIXAccountPanelController and hides the panel. On failure the PlayFab error code picks
 * the message shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;


public class CreateSOLMENIXAccountManager : MonoBehaviour {

	public InputField txtEmailAddress;
	public InputField txtPassword;
	public InputField txtConfirmNewPassword;

	public GameObject btnSubmit;

	/// <summary>
	/// Clears all three fields each time the panel is shown, so a panel hidden after success opens
	/// empty the next time.
	/// </summary>
	public void OnEnable() {
		txtEmailAddress.text = string.Empty;
		txtPassword.text = string.Empty;
		txtConfirmNewPassword.text = string.Empty;
	}

	public void btnSubmit_OnClick() {
		// Set once before any check; no later message in this class, the success one included,
		// changes the color again.
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);

		// Password rule: at least 6 characters, counted as typed, spaces included.
		if (txtPassword.text == null || txtPassword.text == string.Empty || txtPassword.text.Length < 6) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Password cannot be blank or less than 6 characters!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		if (txtEmailAddress.text == null || txtEmailAddress.text == string.Empty) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Email address cannot be blank!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		if (txtConfirmNewPassword.text != txtPassword.text) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Password confirmation doesn't match!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		// AddUsernamePassword attaches credentials to the account that is already signed in, so
		// without a client session nothing is sent.
		if (PlayFabClientAPI.IsClientLoggedIn ()) {
			btnSubmit.SetActive (false);
			SubmitNewPassword ();
		} else {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Unable to access server for login.\nPlease report this issue to support@flightgame.example.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		}
	}

	void SubmitNewPassword() {
		string username = txtEmailAddress.text.Split ('@') [0];

		username = username.Replace (".", string.Empty);
		username = username.Replace ("+", string.Empty);
		username = username.Replace ("_", string.Empty);
		username = username.Replace ("-", string.Empty);

		AddUsernamePasswordRequest request = new AddUsernamePasswordRequest {
			Email = txtEmailAddress.text,
			Password = txtPassword.text,
			Username = username
		};

		PlayFabClientAPI.AddUsernamePassword (request, 
			(result) => {
				LoginSOLMENIXAccountPanelController.SaveEmailPasswordLocally(txtEmailAddress.text, txtPassword.text);
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "SOLMENIX Account create successfully.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
				this.gameObject.SetActive(false);
			}, 
			(error) => {
				string errorString = string.Empty;
				// Known error codes get a short fixed label. Any other code leaves errorString
				// empty, and the server's ErrorMessage is shown instead.
				switch(error.Error){
				case PlayFabErrorCode.AccountAlreadyLinked:
					errorString = "Account Already Linked";
					break;
				case PlayFabErrorCode.EmailAddressNotAvailable:
					errorString = "Email Address Not Available";
					break;
				case PlayFabErrorCode.InvalidEmailAddress:
					errorString = "Invalid Email Address";
					break;
				case PlayFabErrorCode.InvalidPassword:
					errorString = "Invalid Password";
					break;
				case PlayFabErrorCode.InvalidTitleId:
					errorString = "Invalid TitleId";
					break;
				case PlayFabErrorCode.InvalidUsername:
					errorString = "Invalid Username";
					break;
				case PlayFabErrorCode.UsernameNotAvailable:
					errorString = "Username Not Available";
					break;
				}

				if(errorString != string.Empty) {
					SendMessageUpwards (MessageBoxCaller.MessageBox_Text, errorString);
				} else {
					SendMessageUpwards (MessageBoxCaller.MessageBox_Text, error.ErrorMessage);
				}
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			}
			);
		btnSubmit.SetActive(true);
	}

}
