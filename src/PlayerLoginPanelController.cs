/*
 * Handles sign-in, password recovery and exit on the login panel. Start fills the fields from the
 * last successful sign-in stored in PlayerPrefs and shows a welcome box once. SignIn is reached by
 * message, both from the sign-in button and from the account-creation panel. On success it stores
 * the returned token and broadcasts LoadData. Message boxes are configured by sending color, text
 * and options upwards before the message that shows them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerLoginPanelController : MonoBehaviour {

	public InputField inputEmail;
	public InputField inputPassword;
	
	public Button btnSignIn;
	public Button btnExit;

	public GameObject panelLoading;
	
	void Awake () 
	{

	}
	
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("SignInEmail"))
		{
			inputEmail.text = PlayerPrefs.GetString("SignInEmail");
		}
		
		if(PlayerPrefs.HasKey("SignInPassword"))
		{
			inputPassword.text = PlayerPrefs.GetString("SignInPassword");
		}

		// SignInFirstTime is set here and also by the sign-up flow after it clears data, so once
		// it is set the welcome is skipped.
		if(!PlayerPrefs.HasKey("SignInFirstTime"))
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "WELCOME\nSign up an account with us and all existing \ngame data will be saved permanently online.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			PlayerPrefs.SetInt("SignInFirstTime", 1);
		}
	}

	public void btnForgotPassword_OnClick()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);	
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please enter your account's email address");
		// Limits the entered email to 50 characters and sets the email content type before the
		// input box is shown.
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 50);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
	}

	/// <summary>
	/// The server replies with the email itself on success. Any other non-empty text is an error
	/// message, shown as is. An empty reply means the email is unknown.
	/// </summary>
	private IEnumerator MsgBoxOKInputButton_clicked(string email)
	{		
		WWW version_WWW = new SOLMENIXAccountWWW().AccountForgotPassword(email);
		while(!version_WWW.isDone)
		{
			yield return null;
		}
		if(version_WWW.error != null)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to contact server! Try again later.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		}
		else
		{
			if(version_WWW.text != null && version_WWW.text != string.Empty)
			{
				if(version_WWW.text == email)
				{
					//Success
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your password has been reset.\nA temporary password sent to your email address: " + version_WWW.text);
					SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
				}
				else
				{
					//Error
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text, version_WWW.text);
					SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
				}
			}
			else 
			{
				SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to find your email address: " + email + "\nPlease make sure enter the same email of your account.");
				SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			}
		}
	}

	public void btnExit_OnClick()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);	
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Do you want to exit the game?");
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
	}


	public void btnSignIn_OnClick()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		if(inputEmail.text == null || inputEmail.text == string.Empty)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Email address cannot be blank!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		// Same six-character minimum as sign-up, checked before any request is sent.
		if(inputPassword.text == null || inputPassword.text == string.Empty || inputPassword.text.Length < 6)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Password cannot be blank or less than 6 characters!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		// Sent as a message so SignIn runs as a coroutine. The account-creation panel starts it
		// the same way after filling these fields.
		BroadcastMessage("SignIn");
	}

	/// <summary>
	/// Handles YES on the exit box opened by btnExit_OnClick.
	/// </summary>
	void MsgBoxYesButton_clicked()
	{
		Application.Quit();
	}
	
	private IEnumerator SignIn()
	{	
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		btnSignIn.gameObject.SetActive(false);
		panelLoading.SetActive(true);
		WWW version_WWW = new SOLMENIXAccountWWW().AccountSignIn(inputEmail.text, GlobalSecurity.Sha256(inputPassword.text));
		while(!version_WWW.isDone)
		{
			yield return null;
		}
		if(version_WWW.error != null)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Account sign in failed!\n" + version_WWW.error);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		}
		else
		{
			// A non-empty reply is the access token, and an empty one means wrong credentials.
			if(version_WWW.text != null && version_WWW.text != string.Empty)
			{
				PlayerPrefs.SetString("SignInEmail", inputEmail.text);
				PlayerPrefs.SetString("SignInPassword", inputPassword.text);
				VelnodexCloudDataStorageManager.access_token = version_WWW.text;
				BroadcastMessage("LoadData");
				// Leaves here so the loading panel stays up and the sign-in button stays hidden
				// while data loads.
				yield break;
			}
			else 
			{
				SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Wrong email or password!. Try again!");
				SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			}
		}
		// Reached only on failure, restoring the controls hidden at the start.
		panelLoading.SetActive(false);
		btnSignIn.gameObject.SetActive(true);
	}
	

}
