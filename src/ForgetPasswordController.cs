/*
 * Asks for an email address in an input message box and passes the typed text to
 * PlayfabLib.SendRecoverEmail. It shows a green confirmation on success, or a yellow box with the
 * server's error text on failure.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;


public class ForgetPasswordController : MonoBehaviour {

	public void btnForgetPassword(){
		SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please enter your email address.");
		// Input is capped at 50 characters and uses the email keyboard; the text reaches the
		// handler below as typed, without trimming or local checks.
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 50);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.EmailAddress);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}

	public void MsgBoxOKInputButton_clicked(string input) {
		FindObjectOfType<PlayfabLib> ().SendRecoverEmail (input,
			(result) => {
				SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.green);
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Reset password instructions has been sent to: "+input+"\nPlease check your email.");
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject);
			},
			(error) => {	
				SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.yellow);
				SendMessageUpwards (MessageBoxCaller.MessageBox_Text, error.ErrorMessage);
				SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn, this.gameObject);
			}
		);
	}	

}
