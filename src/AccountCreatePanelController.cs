/*
 * Runs account sign-up in stages. The sign-up button checks the form and shows the agreement
 * panel. The agree button starts an email-availability request, and only a free email leads to the
 * account-creation request. A successful sign-up hands the credentials to the login panel and
 * triggers its sign-in. Each message box is built by sending its color and text upwards before the
 * message that shows it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AccountCreatePanelController : MonoBehaviour {

	public InputField txtEmail;
	public InputField txtEmailSignIn;
	public InputField txtPassword;
	public InputField txtPasswordSignIn;
	public InputField txtConfirmPassword;

	public GameObject panelPlayerLogin;	
	public GameObject panelAgreement;

	public Button btnSignUp;


	public void btnSignUp_OnClick()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		if(txtEmail.text == null || txtEmail.text == string.Empty)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Email address cannot be blank!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		if(txtPassword.text == null || txtPassword.text == string.Empty || txtPassword.text.Length < 6)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Password cannot be blank or less than 6 characters!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		if(txtConfirmPassword.text == null || txtConfirmPassword.text == string.Empty)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Confirm password cannot be blank!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		if(txtConfirmPassword.text != txtPassword.text)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Password confirmation doesn't match!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			return;
		}

		//Show Agreement Panel 
		panelAgreement.SetActive(true);
	}

	//Function called from agreement panel
	public void btnAgree_OnClick()
	{
		// BroadcastMessage reaches this object's own private method. Unity runs a message target
		// that returns IEnumerator as a coroutine, so the request can wait across frames.
		BroadcastMessage("SignUp_Step_1");
	}

	private IEnumerator SignUp_Step_1()
	{	
		// Hidden while a request is pending so it cannot be pressed again mid-request. Each
		// failure path shows it again.
		btnSignUp.gameObject.SetActive(false);

		//Email check test
		WWW version_WWW = new SOLMENIXAccountWWW().AccountEmailCheck(txtEmail.text);
		while(!version_WWW.isDone)
		{
			yield return null;
		}
		if(version_WWW.error != null)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Email check failed!\n" + version_WWW.error);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
			btnSignUp.gameObject.SetActive(true);
			yield break;
		}
		else
		{
			// A non-empty reply means the email is already registered, and an empty reply means it
			// is free.
			if(version_WWW.text != null && version_WWW.text != string.Empty)
			{
				SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your email is already exist in our system.\nPlease use Forgot Password to recover your account.");
				SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
				btnSignUp.gameObject.SetActive(true);
			}
			else
			{
				BroadcastMessage("SignUp_Step_2");
			}
		}
	}

	private IEnumerator SignUp_Step_2()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		// Only the SHA-256 hash of the password is sent.
		WWW version_WWW = new SOLMENIXAccountWWW().AccountSignUp(txtEmail.text, GlobalSecurity.Sha256(txtPassword.text));
		while(!version_WWW.isDone)
		{
			yield return null;
		}
		if(version_WWW.error != null)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Account sign up failed!\n" + version_WWW.error);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn, gameObject);
		}
		else
		{
			// Any non-null reply, even an empty one, is taken as success.
			if(version_WWW.text != null)
			{
				//Check for player already logged in with no account.
				if(VelnodexCloud.HasKey("AccountLinked"))
				{
					//Delete all data...
					VelnodexCloud.DeleteAll();
					// Setting this keeps the login panel from showing its first-time welcome box
					// after the data is cleared.
					PlayerPrefs.SetInt("SignInFirstTime", 1);
				}
				VelnodexCloud.SetFloat("AccountLinked", 1);

				// The sign-in coroutine reads these fields, so they are filled before it is
				// triggered.
				txtEmailSignIn.text = txtEmail.text;
				txtPasswordSignIn.text = txtPassword.text;

				panelPlayerLogin.SetActive(true);

				gameObject.SetActive(false);

				//Sign in again...
				panelPlayerLogin.BroadcastMessage("SignIn");						
			}
		}
		btnSignUp.gameObject.SetActive(true);
	}



}
