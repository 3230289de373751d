/*
 * Drives three message-box prompts through one input handler. promptIndex records which prompt is
 * open, so MsgBoxOKInputButton_clicked knows whether the text is a callsign, an email or a
 * password. A callsign must pass character, length, reserved-word and profanity checks before the
 * server is asked to change it; two reserved words message other objects instead. The email prompt
 * chains straight into the password prompt, and a valid password leads to RegisterProfile, which
 * registers the profile and stores the email and encoded password in GlobalPilotProfile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 618

public class RegisterPanelController : MonoBehaviour {
	public GameObject UILoadingPanel;
	/// <summary>
	/// 1 for callsign, 2 for email, 3 for password; set by the Prompt methods and read when the box
	/// returns its text.
	/// </summary>
	int promptIndex;
	/// <summary>
	/// Held between the email and password prompts so that RegisterProfile can send both together.
	/// </summary>
	string email;
	string password;
    public GameObject FreeGoldMan;
    public GameObject IAP_Manager;
    public GameObject androidGameSaveController;

    public void Start () {
		SendMessageUpwards ("ProfileTextSet");
	}

	public void PromptForCallsign () {
		promptIndex = 1;
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please type your new callsign");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Standard);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}

	public void PromptForEmail () {
		promptIndex = 2;
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please type your email address");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 50);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}
		
	public void PromptForPassword () {
		promptIndex = 3;
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please create a password");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Password);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}

	// character check function added for server protection
	public static bool CheckForIllegalCharacter(string value) {
		// Returns true if any of these characters appears anywhere; "Ace.Pilot" fails on the dot.
		if (value.Contains("`") || value.Contains("~") || value.Contains("!") || value.Contains("^") || value.Contains("*")  || 
			value.Contains("_") || value.Contains("=") ||value.Contains("+") || value.Contains("|") || value.Contains("\\") || 
			value.Contains(":") || value.Contains(";") || value.Contains("\"") || value.Contains("'") || value.Contains(",") || 
			value.Contains(".") || value.Contains("?") || value.Contains("/")) {
			return true;
		}
		return false;
	}

	public static bool CheckForRepeatedSpecialCharacter(string value) {
		// Two adjacent spaces anywhere count as repeated.
		if(value.Contains("  ")) {
			return true;
		}
		// Split yields one more piece than there are separators, so a length above 2 means the
		// character occurs at least twice. "a((b" splits on '(' into three pieces and fails, while
		// "a(b)" gives two pieces for each bracket and passes.
		if(value.Split ('@').Length > 2 || 
			value.Split ('$').Length > 2 ||
			value.Split ('%').Length > 2 ||
			value.Split ('(').Length > 2 ||
			value.Split (')').Length > 2 ||
			value.Split ('[').Length > 2 ||
			value.Split (']').Length > 2 ||
			value.Split ('{').Length > 2 ||
			value.Split ('}').Length > 2 ||
			value.Split ('<').Length > 2 ||
			value.Split ('>').Length > 2) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns IEnumerator so the callsign branch can yield while the server request runs; an
	/// iterator body does nothing until it is iterated, so it has to be started as a coroutine. The
	/// input is trimmed for all three prompts, so passwords also lose leading and trailing spaces.
	/// </summary>
	public IEnumerator MsgBoxOKInputButton_clicked(string value) {
		value = value.Trim ();
		switch (promptIndex) {
		// The checks run in this order and the first failure ends the branch, so a short name
		// containing a dot gets the character message, not the length message.
		case 1:
			// if input is callsign
			if (CheckForIllegalCharacter (value)) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Callsign cannot have following characters:\n ` ~ ! ^ * - | \\ : ; \" ' , . ? { }/\nPlease change your callsign to something else.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}

			if(CheckForRepeatedSpecialCharacter(value)) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Callsign cannot have repeated special characters.\nPlease change your callsign to something else.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}

			if (value == null || value == string.Empty || value.Length < 6) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Callsign requires minimum 6 characters.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}

			// These comparisons ignore case, so "guest" or "Promocode" match as well.
			if (value.ToUpper () == "GUEST") {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Callsign must be different than 'Guest'.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}

			// These two words never reach the server; the callsign stays unchanged and another
			// object is messaged instead.
			if (value.ToUpper () == "PROMOCODE") {
				FreeGoldMan.BroadcastMessage ("PromoCode");
				break;
			}

			if (value.ToUpper () == "SHOWSNAPS") {
                androidGameSaveController.BroadcastMessage ("ShowSnapshots");
				break;
			}

			// profanity filter for callsigns
			if (Crosstales.BWF.BWFManager.Contains(value, Crosstales.BWF.Model.ManagerMask.All)) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "You have entered a prohibited word. \nUse a different callsign!");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}

			// ask the server to change the callsign
			WWW www = FindObjectOfType<VelnodexCloudAPI> ().ChangeCallsign (GlobalPilotProfile.profileCallsign, value);
			// Yields one frame at a time until the request finishes.
			while (!www.isDone) {
				yield return null;
			}
			if (www.error != null) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Change Callsign failed!");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}
			// an empty answer means the callsign belongs to another player
			if (www.text == string.Empty) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "This callsign is taken by someone else.\nPlease enter a different callsign.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}
			// Success means the server echoed the new callsign, ignoring case. The typed form is
			// what gets stored: a reply "ACEPILOT" to "acepilot" saves "acepilot". Any other
			// non-empty reply is shown to the player as the message.
			if (www.text.ToLower () == value.ToLower ()) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Your callsign has changed!");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				GlobalPilotProfile.profileCallsign = value;
				GlobalPilotProfile.SaveSettings (true);
				break;
			}
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, www.text);
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
			break;
		case 2: // email
			// register email
			email = value.ToLower ();
			PromptForPassword ();
			break;
		case 3: // password
			if (value == null || value == string.Empty || value.Length < 6) {
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Password requires minimum 6 characters.\nPlease try again.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}
			// save password
			password = value;
			// BroadcastMessage looks for RegisterProfile on this object and on all its children.
			BroadcastMessage("RegisterProfile");
			break;
		}
	}

	IEnumerator RegisterProfile() {		
		// The loading panel stays up to the end, through the three-second wait on success, and is
		// hidden after either outcome.
		UILoadingPanel.SetActive (true);
		// The password is sent and stored only in its StringEnc form; the callsign comes from the
		// current profile, not from this panel.
		WWW www = FindObjectOfType<VelnodexCloudAPI> ().DeviceRegister (GlobalPilotProfile.profileCallsign,
			email, GlobalSecurity.StringEnc(password));
		while (!www.isDone) {
			yield return null;
		}
		if (www.error != null) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Failed to register your profile, please try again later!");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
		} else {
			GlobalPilotProfile.profileEmail = email;
			GlobalPilotProfile.profilePassword = GlobalSecurity.StringEnc(password);
			GlobalPilotProfile.SaveSettings (false);
			SendMessageUpwards ("ProfileTextSet");
			GlobalPilotProfile.SaveSettings (false);
			yield return new WaitForSeconds (3f); // wait so that the profile email and password can be saved
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Profile registered succesfully!\nYour profile is now saved online automatically.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
		}
		UILoadingPanel.SetActive (false);
	}


}
