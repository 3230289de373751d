/*
 * Builds Unity WWW requests against the backend at URL, one method per server script. Each method
 * only starts the request and returns the WWW, so callers must poll isDone and then read error and
 * text themselves. Most calls put their arguments in a GET query string passed through
 * Uri.EscapeUriString, while SaveTransactionData posts a WWWForm. Several calls read shared static
 * state: GlobalPilotProfile medal counts, the locally saved email and the device id from
 * GlobalSecurity. SaveTransactionData first reads a fixed set of pref keys through VelnodexCloud,
 * so their values reach the manager's mirror tables before those tables are serialized.
 */
using UnityEngine;

public class VelnodexCloudAPI : MonoBehaviour {

	public static string  URL = "https://data.game-backend.example/";
	
	
	public static string GeneralInfoName = "WW2_SOLMENIX"; //use to get version code from web cloud

	public WWW CheckCallsign (string callsign)
	{

		// EscapeUriString works on the whole URL and leaves reserved characters such as '&', '=',
		// '?' and '#' as they are. Argument values containing them would change the query
		// structure, and this holds for every GET method here.
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "DeviceCallsignCheck.php?callsign=" + callsign));
			
		
		return w;
		
	}
	
	public WWW DeviceRegister (string callsign, string email, string password)
	{
		
		// Only the device id is passed through StringEnc; callsign, email and password are
		// appended as given.
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "DeviceRegister.php?deviceID=" + GlobalSecurity.StringEnc(SystemInfo.deviceUniqueIdentifier) +
			
						"&callsign=" + callsign +
		
		   				"&email=" + email +
			
						"&password=" + password ));
		
		return w;
		
	}
	
	public WWW DeviceRestore (string email, string password)
	{
		string enc = GlobalSecurity.StringEnc (email + password);
		
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "DeviceRestore.php?&id=" + enc ));
		
		return w;
		
	}
	
	public WWW ServerTime ()
	{
		
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "Time.php" ));
		
		return w;
		
	}


	public WWW ClaimPromoCode (string code)
	{
		
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "PromoCodeClaim.php?code=" + code ));
		return w;
		
	}
	

    public WWW GetVersionCode()
	{
		
		// The lookup key is GeneralInfoName with "_VersionCode" appended.
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "GetGeneralInfo.php?key=" + GeneralInfoName + "_VersionCode"));
		return w;
		
	}
	
	public WWW SetKeyValueData(string id, string value, string type)
	{

		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "KeyValueSet.php?id=" + id + "&value=" + value + "&type="+type));
		return w;
		
	}
	
	public WWW GetKeyValueData(string id)
	{

		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "KeyValueGet.php?id=" + id));
		return w;
		
	}
	
	public WWW SaveTransactionData(string callsign, string info)
	{

		// A null email becomes an empty string, so the email form field is always added.
		string email  = LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail();
		if(email == null)
			email = "";

		Debug.Log("++++++++++++++++++++ SAVING GAME DATA WEB ++++++++++++++++++++++++++++");

        // The results are discarded. These reads are made because VelnodexCloud getters record
        // each value in the mirror tables, which puts these keys into data_int, data_float and
        // data_string below. Only keys that exist are read, so absent ones are not added.
        if(VelnodexCloud.HasKey("disableAds"))
        {
            VelnodexCloud.GetInt("disableAds");
        }
        if(VelnodexCloud.HasKey("flagFraudDetect"))
        {
            VelnodexCloud.GetFloat("flagFraudDetect");
        }
        if(VelnodexCloud.HasKey("GameReviewed"))
        {
            VelnodexCloud.GetString("GameReviewed");
        }
        if(VelnodexCloud.HasKey("LikedFB"))
        {
            VelnodexCloud.GetFloat("LikedFB");
        }
        if(VelnodexCloud.HasKey("WelcomeTutorialFinished"))
        {
            VelnodexCloud.GetInt("WelcomeTutorialFinished");
        }


        // For each aircraft entry, up to six keys are checked. For an entry "X" they are X,
        // Xloadout_save, X_purchased, X_Engine, X_Misc and X_Weapon, because enum ToString yields
        // the member name.
        for(int i=0; i<AircraftLockUnlock.aircraftList.Length; i++)
        {
            string name = string.Empty;

            name = AircraftLockUnlock.aircraftList[i];
            if(VelnodexCloud.HasKey(name))
            {
                VelnodexCloud.GetInt(name);

            }

            name = AircraftLockUnlock.aircraftList[i] + "loadout_save";
            if(VelnodexCloud.HasKey(name))
            {
                VelnodexCloud.GetInt(name);

            }

            name = AircraftLockUnlock.aircraftList[i] + "_purchased";
            if(VelnodexCloud.HasKey(name))
            {
                VelnodexCloud.GetInt(name);
            }

            name = AircraftLockUnlock.aircraftList[i] + "_" + UpgradeList.UpgradeType.Engine.ToString();
            if( VelnodexCloud.HasKey (name))
            {
                VelnodexCloud.GetInt(name);
            }

            name = AircraftLockUnlock.aircraftList[i] + "_" + UpgradeList.UpgradeType.Misc.ToString();
            if( VelnodexCloud.HasKey (name))
            {
                VelnodexCloud.GetInt(name);
            }

            name = AircraftLockUnlock.aircraftList[i] + "_" + UpgradeList.UpgradeType.Weapon.ToString();
            if( VelnodexCloud.HasKey (name))
            {
                VelnodexCloud.GetInt(name);
            }

        }


		// As form fields, the values are form-encoded in the body rather than passed through
		// EscapeUriString. The gold and xp fields take the gold and silver medal amounts.
		WWWForm form = new WWWForm();
		form.AddField("playerID", GameCenterController.LoadPlayerID());
		form.AddField("callsign", callsign);
		form.AddField("info", info);
		form.AddField("gold", GlobalPilotProfile.player_goldMedal_amount.ToString());
		form.AddField("xp", GlobalPilotProfile.player_silverMedal_amount.ToString());
		form.AddField("limit", GlobalPilotProfile.player_gold_conversion_limit.ToString());
		form.AddField("version", Global.gameVersion);
		form.AddField("device", SystemInfo.deviceModel);
		form.AddField("deviceid", GlobalSecurity.DeviceID());
		// The tables hold every key written or read since the manager's Awake last reset them, not
		// only the keys read above.
		form.AddField("data_string", VelnodexCloudDataSaveRestoreManager.dataTable_String.ToStringFull() );
		form.AddField("data_float", VelnodexCloudDataSaveRestoreManager.dataTable_Float.ToStringFull() );
		form.AddField("data_int", VelnodexCloudDataSaveRestoreManager.dataTable_Int.ToStringFull() );
		form.AddField("email", email);
		

        
		// Passing the form makes this a POST to the given script.
		WWW w = new WWW(URL +  "SaveTransactionDataPost.php", form);             
		
		return w;
		
	}
	
	/// <summary>
	/// Sends the same profile fields as SaveTransactionData but without the mirror tables, and as a
	/// GET query string.
	/// </summary>
	public WWW SaveTransactionDataShort(string callsign, string info)
	{
		string email  = LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail();
		if(email == null)
			email = "";
		
		
		//save game data online
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "SaveTransactionDataShort.php?playerID=" + GameCenterController.LoadPlayerID() +
		
						"&callsign=" + callsign +
						
						"&info=" + info +
						
						"&gold=" + GlobalPilotProfile.player_goldMedal_amount +
						"&xp=" + GlobalPilotProfile.player_silverMedal_amount +
						"&limit=" + GlobalPilotProfile.player_gold_conversion_limit +

						"&version=" + Global.gameVersion +

						"&device=" + SystemInfo.deviceModel +

						"&deviceid=" + GlobalSecurity.DeviceID() +

						"&email=" + email))         
								 ;
		
		return w;
		
	}

	public WWW FraudReport (string callsign, string info)
	{
		
		// Sends the same profile snapshot as SaveTransactionDataShort, minus the email.
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "FraudReport.php?callsign=" + callsign +
			
						"&info=" + info +
			
						"&gold=" + GlobalPilotProfile.player_goldMedal_amount +
						"&xp=" + GlobalPilotProfile.player_silverMedal_amount +
						"&limit=" + GlobalPilotProfile.player_gold_conversion_limit +
			
						"&version=" + Global.gameVersion +
			
						"&device=" + SystemInfo.deviceModel +
			
						"&deviceid=" + GlobalSecurity.DeviceID() ))
								 ;
		
		return w;
		
	}
	
	public WWW FraudCheck (string device_id)
	{
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "FraudCheck.php?deviceid=" + device_id));
		return w;
		
	}
	
	public WWW VIPCheck (string device_id)
	{
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "VIPCheck.php?deviceid=" + device_id));
		return w;
		
	}
	
	
	public WWW RegisterCallsign (string callsign)
	{
		
			WWW w = new WWW(System.Uri.EscapeUriString(URL +  "RegisterCallsign.php?callsign=" + callsign ));
		
			return w;
		
	}
	
	public WWW ChangeCallsign (string old_callsign, string new_callsign)
	{
		
			WWW w = new WWW(System.Uri.EscapeUriString(URL +  "ChangeCallsign.php?old_callsign=" + old_callsign + "&new_callsign=" + new_callsign));
		
			return w;
		
	}
	
	
	// restore account via restore_code field
	public WWW RestorePlayerAccountData1 (string restoreCode)
	{
		
		// RestoreGameData uses this for a first attempt, passing the device id as the restore
		// code.
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "RestorePlayerAccountData1.php?restore_code=" + restoreCode));
		
		
		return w;
		
	}
	
	public WWW RestorePlayerAccountData (string device_id)
	{
		
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "RestorePlayerAccountData.php?device_id=" + device_id));
		
		
		return w;
		
	}
	
	
	public WWW RestorePlayerAccountDataPlayerID (string player_id)
	{
		
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "RestorePlayerAccountDataPlayerID.php?player_id=" + player_id));
		
		
		return w;
		
	}
	
	
	
	public WWW AccountEmailCheck (string email)
	{
		
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "AccountEmailCheck.php?email=" + email));
		
		return w;
		
	}
	
	
	public WWW LeaderboardListSinglePlayer (string player_id)
	{
		// Logs the exact URL that is requested on the next line.
		Debug.Log(System.Uri.EscapeUriString(URL +  "LeaderboardSinglePlayer.php?playerID=" + player_id));
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "LeaderboardSinglePlayer.php?playerID=" + player_id));
		
		return w;
		
	}
	
	
	public WWW LeaderboardAddData (string player_id, string team_id,
										string callsign,
			                            int airkill, int groundkill, int navalkill,
			                            int death, int bailout, int victory, int friendly_kill,int rescue, int score)
	{
		// The logged URL is built separately from the requested one, so any parameter change must
		// be made in both strings. The friendly_kill argument is sent as "friendly".
		Debug.Log(System.Uri.EscapeUriString(URL +  "LeaderboardAddData.php?playerID=" + player_id + 
									"&teamID=" + team_id + 
									"&callsign=" + callsign + 
									"&airkill=" + airkill + "&groundkill=" +  groundkill + "&navalkill=" +  navalkill + 
									"&death=" +  death + "&bailout=" +  bailout + "&victory=" +  victory + "&friendly=" +  friendly_kill+ "&rescue=" + rescue +
										"&score=" +  score));
		
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "LeaderboardAddData.php?playerID=" + player_id + 
									"&teamID=" + team_id + 
				                  	"&callsign=" + callsign + 
									"&airkill=" + airkill + "&groundkill=" +  groundkill + "&navalkill=" +  navalkill + 
									"&death=" +  death + "&bailout=" +  bailout + "&victory=" +  victory + "&friendly=" +  friendly_kill+ "&rescue=" + rescue +
					                "&score=" +  score));
		
		return w;
		
	}
	
	
	public WWW Leaderboard_Add (string player_id, string team_id,
					    			string callsign,
                      	   			int airkill, int groundkill, int navalkill,
                       				int death, int bailout, int victory, int friendly_kill, int rescue, int score)
	{
		
		// Returns null and sends nothing for a null or empty player id, so callers must check for
		// null before polling. LeaderboardAddData has no such guard.
		if(player_id == null || player_id == string.Empty)
			return null;
		
		
		
		// Builds the same query as LeaderboardAddData, sent to the Leaderboard/Add.php script
		// instead.
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "Leaderboard/Add.php?playerID=" + player_id + 
				    "&teamID=" + team_id + 
				                  "&callsign=" + callsign + 
								"&airkill=" + airkill + "&groundkill=" +  groundkill + "&navalkill=" +  navalkill + 
								"&death=" +  death + "&bailout=" +  bailout + "&victory=" +  victory + "&friendly=" +  friendly_kill + "&rescue=" + rescue +
				                  "&score=" +  score));
		
		
		
		return w;
		
	}
	
	public WWW Leaderboard_Get (string player_id)
	{
		WWW w = new WWW(System.Uri.EscapeUriString(URL +  "Leaderboard/Get.php?playerID=" + player_id));
		
		return w;
		
	}

}
