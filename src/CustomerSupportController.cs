/*
 * Shows a support message with this device's ID in a yes/no message box via SendMessageUpwards,
 * and when yes is clicked opens a mail link whose subject holds the callsign, player ID, device
 * ID, an MD5 of the unique device identifier, device model and game version.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public class CustomerSupportController : MonoBehaviour
{
	public const string ContactSupportStr = "Thanks for playing Wings Of Duty, for any issues with the game, please contact us via email at support@game-help.example.\n Device ID: ";

	public void ContactSupport() {
		// The text is sent before this gameObject is passed with the yes/no request.
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, ContactSupportStr + GlobalSecurity.DeviceID());
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
	
	public void MsgBoxYesButton_clicked() {
        Application.OpenURL ("mailto:support@game-help.example?subject=" 
           + Uri.EscapeUriString
           ("Callsign: "
           + GlobalPilotProfile.profileCallsign
           + " [" + GameCenterController.LoadPlayerID() + "]"
           + "[" + GlobalSecurity.DeviceID() + "]"
           + "[" + GlobalSecurity.Md5Sum(SystemInfo.deviceUniqueIdentifier) + "]"
           + "[" + SystemInfo.deviceModel + "]"
           + " ver[" + Global.gameVersion + "]"));
	}
}
