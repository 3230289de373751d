/*
 * Holds the static mirror tables that VelnodexCloud fills and SaveTransactionData uploads, and
 * runs the restore of saved game data from the server. After a confirmation box, RestoreGameData
 * fetches by restore code and falls back once to the player id if the reply is empty. It then
 * parses the reply, wipes local prefs and writes the restored values back. Afterwards it reloads
 * settings, triggers an upload, and polls PlayfabSOLMENIXLib until uploading finishes before
 * showing the success box, whose OK reloads the scene. Message boxes are driven with
 * SendMessageUpwards, and button replies arrive as the MsgBox*_clicked messages.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;



public class VelnodexCloudDataSaveRestoreManager : MonoBehaviour {

	
	/// <summary>
	/// Keyed by plain pref name and shared by every instance, since the tables are static.
	/// </summary>
	public static System.Collections.Hashtable dataTable_String = new System.Collections.Hashtable();
	public static System.Collections.Hashtable dataTable_Float = new System.Collections.Hashtable();
	public static System.Collections.Hashtable dataTable_Int = new System.Collections.Hashtable();
	
	public static bool didRestoreFromVelnodexCloud = false; //set to true if successfully restore game data from phanocloud
	
	public static bool didFreshStarted = false;


	/// <summary>
	/// Replaces all three tables, so entries recorded before this component awakes are dropped.
	/// Each new instance resets them for all users of the tables.
	/// </summary>
	void Awake ()
	{
		dataTable_String = new System.Collections.Hashtable();
		dataTable_Float = new System.Collections.Hashtable();
		dataTable_Int = new System.Collections.Hashtable();
	}
	
	public void btnAutoRestore_click()
	{
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Are you sure to perform Restore Data?\nYour current data will be replaced!");
		// Passing this gameObject routes the Yes/No reply back to this component's MsgBox
		// handlers.
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
	
	
	public void  MsgBoxYesButton_clicked ()
	{
		// The device id serves as the restore code for the first attempt.
		BroadcastMessage("RestoreGameData", GlobalSecurity.DeviceID());
	}
	
	public void  MsgBoxNoButton_clicked ()
	{
		// No reloads the current scene instead of only closing the box.
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	
	void RestoreFailed()
	{
		Debug.Log ("(\"************************************************************************ Restore Failed (\"************************************************************************"); 
		
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Auto Data Restore Failed!\nPlease contact support using Contact Support button for more help.");
		// Passing gameObject routes OK to MsgBoxOKButton_clicked, so the scene also reloads after
		// a failure.
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
		
	}
	

	// set by RestoreGameDataPlayerID: the next restore asks by Game Center/Google player id
	bool restoreByPlayerID;

	void RestoreGameDataPlayerID (string playerID)
	{
		// Set before starting, so this run of RestoreGameData uses the player-id endpoint.
		restoreByPlayerID = true;
		StartCoroutine(RestoreGameData(playerID));
	}

	IEnumerator RestoreGameData (string restoreCode)
	{
		// The flag is copied and cleared at once, so it applies to this run only and a later
		// broadcast goes by restore code.
		bool byPlayerID = restoreByPlayerID;
		restoreByPlayerID = false;
		
		SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Data Restore could take up to 5 minutes to complete.");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		
		
		Debug.Log ("************************************************************************ START DATA RESTORE ******************************************"); 
		
		WWW www = byPlayerID ? FindObjectOfType<VelnodexCloudAPI>().RestorePlayerAccountDataPlayerID(restoreCode) : FindObjectOfType<VelnodexCloudAPI>().RestorePlayerAccountData1(restoreCode);
		
		// Polls once per frame until the request completes.
		while(!www.isDone)
			yield return null;
		
		Debug.Log ("************************************************************************ START DATA RESTORE 1******************************************"); 
		
		if(www.error != null)
		{
			
			Debug.Log ("************************************************************************ START DATA RESTORE 2******************************************"); 
			Debug.Log(www.error);
			RestoreFailed();
			
		}
		else
		{
			
			Debug.Log ("************************************************************************ START DATA RESTORE 3******************************************"); 
			
			if(www.text == string.Empty || www.text == null)
			{
				//try with player id
				Debug.Log ("************************************************************************ No data restore ************************************************************************"); 
				
				// Falls back to the player id at most once: the fallback run has byPlayerID true,
				// so an empty reply there fails instead of looping. The check reads the playerID
				// field, but LoadPlayerID supplies the value sent.
				if(!byPlayerID && GameCenterController.playerID != null && GameCenterController.playerID != string.Empty)
				{
					BroadcastMessage("RestoreGameDataPlayerID", GameCenterController.LoadPlayerID());

				}
				else
				{
					RestoreFailed();
				}
			}
			else
			{
				Debug.Log ("************************************************************************ START DATA RESTORE 4******************************************");
				Debug.Log (www.text); 
				
				try
				{
					
					string localEmail = null;
					string localPassword = null;
					if(LoginSOLMENIXAccountPanelController.IsSavedEmailPasswordLocally())
					{
						localEmail = LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail();
						
						localPassword =  LoginSOLMENIXAccountPanelController.ReadLocallySavedPassword();
					}
					
					
					//receive data
					Debug.Log ("************************************************************************ receive data restore ************************************************************************"); 
					Debug.Log (www.text); 
					
					// Values are collected into lists and written only after all three sections
					// parse, so a malformed reply fails before local prefs are wiped.
					List<KeyValuePair<string,int>> intValues = new List<KeyValuePair<string,int>>();
					List<KeyValuePair<string,float>> floatValues = new List<KeyValuePair<string,float>>();
					
					
					List<KeyValuePair<string,string>> stringValues = new List<KeyValuePair<string,string>>();
					
					
					// Expects three brace-wrapped sections split by '~' for int, float and string
					// pairs. For example, "{a=1,b=2}~{c=0.5}~{d=x}" gives ints (a,1),(b,2), float
					// (c,0.5) and string (d,x). Fewer than three sections throws here and ends in
					// RestoreFailed.
					string[] result = www.text.Split ('~');
					
					char[] trimChar = {'{','}'};
					string trimResult0 = result[0].Trim(trimChar);
					string trimResult1 = result[1].Trim(trimChar);
					string trimResult2 = result[2].Trim(trimChar);
					
					
					
					// RemoveEmptyEntries lets "{}" yield no rows. Values cannot contain commas,
					// and text after a second '=' in an entry is dropped.
					string[] row0 = trimResult0.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
					string[] row1 = trimResult1.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
					string[] row2 = trimResult2.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
					
					
					//read VelnodexPrefs values to restore
					for(int i=0; i<row0.Length; i++)
					{
						string[] col = row0[i].Split('=');
						intValues.Add(new KeyValuePair<string,int>(col[0].Trim(), int.Parse( col[1].Trim())));
						
					}
					
					for(int i=0; i<row1.Length; i++)
					{
						string[] col = row1[i].Split('=');
						// Invariant culture makes "0.5" parse the same on devices whose decimal
						// separator is a comma.
						floatValues.Add(new KeyValuePair<string,float>(col[0].Trim(), float.Parse( col[1].Trim(), System.Globalization.CultureInfo.InvariantCulture)));
						
					}
					
					for(int i=0; i<row2.Length; i++)
					{
					
						string[] col = row2[i].Split('=');
						
						
						stringValues.Add(new KeyValuePair<string,string>(col[0].Trim(), col[1].Trim()));

					}
					
					//clear all data
					VelnodexCloud.DeleteAll();
					VelnodexCloudDataSaveRestoreManager.didRestoreFromVelnodexCloud = true;
					// Each Set call also refills the mirror tables, so the upload triggered below
					// carries the restored values.
					foreach(KeyValuePair<string,int> kv in intValues)
						VelnodexCloud.SetInt(kv.Key, kv.Value);
					foreach(KeyValuePair<string,float> kv in floatValues)
						VelnodexCloud.SetFloat(kv.Key, kv.Value);
					foreach(KeyValuePair<string,string> kv in stringValues)
						VelnodexCloud.SetString(kv.Key, kv.Value);
					//refresh data from prefs
					GlobalAds._LoadSettings();
					// Settings are reloaded after the rewrite so in-memory state matches the
					// restored prefs.
					GlobalGamePlay._LoadSettings();
					
					//restore previously saved email/password if any
					if(localEmail != null &&  localPassword != null)
					{
						// Writes back the email and password read before the wipe, so the local
						// login is kept.
						LoginSOLMENIXAccountPanelController.SaveEmailPasswordLocally(localEmail, localPassword);
					}
					
					GlobalPilotProfile._ReadDataFromPrefs();
					
					GlobalPilotProfile.SaveSettings(false);
					PlayfabSOLMENIXLib._uploadAllData = true;	// CheckPlayFabUploadFinish waits for it
					
					Debug.Log ("************************************************************************ Data restore done ************************************************************************"); 
					
					//save game data
					
					
					GameCenterController.SavePlayerID(GameCenterController.playerID);
					
					// DontRequireReceiver avoids an error when no object above handles the save
					// message.
					SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData,"Save after restore", SendMessageOptions.DontRequireReceiver);
					
					// First check runs after 5 seconds, then every 2 seconds, until
					// CheckPlayFabUploadFinish cancels it.
					InvokeRepeating("CheckPlayFabUploadFinish", 5, 2);

					
					
				}
				catch(System.Exception)
				{
					// Parse errors and exceptions thrown while writing after the wipe both end
					// here.
					Debug.Log ("************************************************************************ Failed to parse data from web ************************************************************************"); 
					RestoreFailed();
				}
				
			}
			
		}
		Debug.Log ("************************************************************************ START DATA RESTORE FINISH******************************************"); 
		
	}

	
	void MsgBoxOKButton_clicked ()
	{
		//reload game after data restore from web
		
		Application.LoadLevel(Application.loadedLevelName);
		
	}
		
	
	private void CheckPlayFabUploadFinish()
	{
		// The success box appears only once uploading_data reads false, and the repeating check is
		// cancelled at that point.
		if(!PlayfabSOLMENIXLib.uploading_data)
		{
			CancelInvoke("CheckPlayFabUploadFinish");
			
			
			SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, " Data restored successfully.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
		}			
	}
	
	
	
	
} 
