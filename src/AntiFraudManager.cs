/*
 * Checks the player against remote VIP and ban lists, and shows a suspension dialog when the
 * player is flagged. Start takes an ID from GameCenterController, or from the device when that is
 * empty, and then broadcasts VIPCheck. A failed or non-matching VIP reply broadcasts BanCheck. A
 * stored flagFraudDetect value of 1 raises the same dialog, as does the static flag, which
 * SlowUpdate polls every five seconds. Both of the dialog's buttons end by quitting the
 * application.
 */
using UnityEngine;
using System.Collections;

public class AntiFraudManager : MonoBehaviour {
	
	public CustomerSupportController customerSupportController;
	
	public static bool flagFraudDetect;
	public static bool flagVIP;
	public static bool ignoreFraudFlag; //disables the stored fraud flag message, used for testing.
	
	public string player_ID;
	public static string report_info = string.Empty;
	
	// Use this for initialization
	void Start () {
		player_ID = GameCenterController.LoadPlayerID();
		if(player_ID == null || player_ID == string.Empty)
		{
			player_ID = GlobalSecurity.DeviceID();
		}
		
		BroadcastMessage("VIPCheck");
	}
	
	IEnumerator BanCheck()
	{
		WWW www = FindObjectOfType< VelnodexCloudAPI >().FraudCheck(player_ID);
		
		while(!www.isDone)
		{
			yield return null;
		}
		
		if(null != www.error)
		{
			Debug.Log(www.error);
		}
		else
		{
			// A match means the server echoed the ID back. Any other reply leaves the player
			// unflagged.
			if(www.text == player_ID)
			{
				FraudMessage();
			}
		}
		
	}
	
	IEnumerator VIPCheck()
	{
		WWW www = FindObjectOfType< VelnodexCloudAPI >().VIPCheck(player_ID);
		
		while(!www.isDone)
		{
			yield return null;
		}
		
		if(null != www.error)
		{
			Debug.Log(www.error);
			
			BroadcastMessage("BanCheck");
		}
		else
		{	
			if(www.text == player_ID){
				flagVIP = true;
				VelnodexCloud.SetFloat("flagFraudDetect", 0);
			}
			else {
				BroadcastMessage("BanCheck");
			}
		}
		
		// This runs after either VIP outcome, so a flag stored in an earlier session still fires
		// unless ignoreFraudFlag is set. A VIP match has just reset it to 0.
		if(VelnodexCloud.HasKey("flagFraudDetect") && VelnodexCloud.GetFloat("flagFraudDetect") == 1 && !ignoreFraudFlag)
		{
			FraudMessage();
		}
		
		InvokeRepeating("SlowUpdate", 0 , 5);

	}
	
	void SlowUpdate()
	{
		if(flagFraudDetect == true)
		{
			// The static flag is cleared before the dialog shows, so each raise produces one
			// dialog.
			flagFraudDetect = false;
			FraudMessage();
		}
	}
	
	public void FraudMessage()
	{
		VelnodexCloud.SetFloat("flagFraudDetect", 1);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your game account has been suspended!\n Would you like to contact Customer Support?");
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
		
		VelnodexCloud.DeleteAll();
	}
	
	public void MsgBoxYesButton_clicked() //contact customer support
	{
		customerSupportController.BroadcastMessage("MsgBoxYesButton_clicked", SendMessageOptions.DontRequireReceiver);
		Application.Quit();
	}
	
	public void MsgBoxNoButton_clicked()
	{
		Application.Quit();
	}

}
