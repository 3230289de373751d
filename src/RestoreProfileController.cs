/*
 * The email field doubles as the step marker between the two input prompts, so one handler can
 * serve both. Sign-in uses the hashed password, and a non-empty reply text becomes the storage
 * manager's access token before loading starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


/// <summary>
/// The overwrite warning, then the email and password prompts; with them the player's web account
/// is signed in and its cloud save loaded (VelnodexCloudDataStorageManager.LoadData).
/// </summary>
public class RestoreProfileController : MonoBehaviour {
	public GameObject UILoadingPanel;

	/// <summary>
	/// Null means the next input is the email; any other value means the next input is the
	/// password.
	/// </summary>
	string email;
	string password;

	public void PromptForRestoreProfile () {
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "WARNING! Restore player profile from the internet \nwill overwrite the existing local profile.\n\nDo you want to continue?");
		SendMessageUpwards (MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
		
	public void MsgBoxYesButton_clicked() {
		PromptForEmail ();
	}

	public void PromptForEmail () {
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please type your registered email address");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 50);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}

	public void PromptForPassword () {
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please type your password");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Password); 
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}

	// The first answer is the email, the second the password.
	public void MsgBoxOKInputButton_clicked (string value) {
		if (email == null) {
			// Only the email is trimmed; the password is used as typed.
			email = value.Trim ();
			PromptForPassword ();
			return;
		}
		password = value;
		StartCoroutine (RestoreProfile ());
	}

	IEnumerator RestoreProfile () {
		UILoadingPanel.SetActive (true);
		// The password is sent as its Sha256 hash, unlike RegisterPanelController, which uses
		// StringEnc.
		WWW www = new SOLMENIXAccountWWW ().AccountSignIn (email, GlobalSecurity.Sha256 (password));
		// Cleared as soon as the request is made, so the next restore starts again at the email
		// step whatever the outcome.
		email = null;
		while (!www.isDone) {
			yield return null;
		}
		UILoadingPanel.SetActive (false);
		// An error, or a null or empty reply, counts as a failed sign-in; the loading panel is
		// already hidden by this point.
		if (www.error != null || www.text == null || www.text == string.Empty) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Unable to restore your profile!\nWrong email or password, or no connection.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
			yield break;
		}
		VelnodexCloudDataStorageManager.access_token = www.text;
		// BroadcastMessage reaches the manager's object and all of its children.
		FindObjectOfType<VelnodexCloudDataStorageManager> ().BroadcastMessage ("LoadData");
	}
}
