using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Only the overwrite warning and the two prompts are handled here. Replies to the input prompts
/// are received by whatever handles them on this object.
/// </summary>
public class RestoreProfileController : MonoBehaviour {
	public GameObject UILoadingPanel;

	string email;
	string password;

	public void PromptForRestoreProfile () {
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "WARNING! Restore player profile from the internet \nwill overwrite the existing local profile.\n\nDo you want to continue?");
		SendMessageUpwards (MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
		
	/// <summary>
	/// Called by the YES/NO box only when YES is chosen; choosing NO leaves the local profile
	/// untouched.
	/// </summary>
	public void MsgBoxYesButton_clicked() {
		PromptForEmail ();
	}

	public void PromptForEmail () {
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please type your registered email address");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 50);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}

	/// <summary>
	/// The 20-character cap matches the cap used when a password is created at registration.
	/// </summary>
	public void PromptForPassword () {
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please type your password");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Password); 
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}
}
