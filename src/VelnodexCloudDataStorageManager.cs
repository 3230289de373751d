using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the session token and the three typed tables as statics, so all scenes and instances share
/// one copy.
/// </summary>
public class VelnodexCloudDataStorageManager : MonoBehaviour {
	public static string access_token;
	public static Hashtable dataTable_String;       // table for save data about String type
	public static Hashtable dataTable_Float;        // table for save data about Float type
	public static Hashtable dataTable_Int;          // table for save data about Integer type

	public bool enableAutoSave;                     // if true, then check data every 2 seconds and save it when changed

	private string prev_checksum = string.Empty;

	void Awake()
	{
		// Awake replaces the shared tables with empty ones, so creating another instance discards
		// what the previous one held.
		dataTable_String = new Hashtable();
		dataTable_Float = new Hashtable();
		dataTable_Int = new Hashtable();
	}

	void Start()
	{
		// Polling starts 2 seconds after Start and repeats every 2 seconds.
		if (enableAutoSave) InvokeRepeating("SlowUpdate", 2f, 2f);
	}

	void SlowUpdate()
	{
		// All three tables go into one MD5 in String, Int, Float order, so a change in any of them
		// changes the sum.
		string current_md5 = GlobalSecurity.Md5Sum(VelnodexCloudDataSaveRestoreManager.dataTable_String.ToStringFull()+VelnodexCloudDataSaveRestoreManager.dataTable_Int.ToStringFull()+VelnodexCloudDataSaveRestoreManager.dataTable_Float.ToStringFull());

		// prev_checksum starts empty and an MD5 is never empty, so the first poll always triggers
		// a save.
		if (current_md5 != prev_checksum) BroadcastMessage("SaveData");

		// Updated whatever the save outcome, so unchanged tables do not trigger the save again.
		prev_checksum = current_md5;
	}

	/// <summary>
	/// The outcome goes to PlayerPrefs "SOLMENIXSaveDataSucceed": 1 only on success, otherwise 0.
	/// LoadData reads this flag.
	/// </summary>
	IEnumerator SaveData()
	{
		Debug.Log("++++++++++++++++++++ SOLMENIX SAVE GAME DATA TO CLOUD ++++++++++++++++++++++++++++");

		// saving ads data
		// Is the player purchased disable Ads?
		if (VelnodexCloud.HasKey("disableAds"))
		{
			VelnodexCloud.GetInt("disableAds");
		}

		// Is user logged in to main account?
		if (VelnodexCloud.HasKey("AccountLinked"))
		{
			VelnodexCloud.GetFloat("AccountLinked");
		}

		// Is WelcomeTutorial Finished?
		if (VelnodexCloud.HasKey("WelcomeTutorialFinished"))
		{
			VelnodexCloud.GetInt("WelcomeTutorialFinished");
		}

		// Per-aircraft key patterns: name, name+"loadout_save", name+"_purchased", and
		// name+"_"+upgrade type.
		for(int i=0; i<AircraftLockUnlock.aircraftList.Length; i++)
		{
			string keyName = string.Empty;

			// saving AircraftLockUnlock data
			// is aircraft unlocked with gems? (not purchased with IAP)
			keyName = AircraftLockUnlock.aircraftList[i];
			if (VelnodexCloud.HasKey(keyName))
			{
				VelnodexCloud.GetInt(keyName);
			}

			// saving LoadOutPanelController data
			keyName = AircraftLockUnlock.aircraftList[i]+"loadout_save";
			if (VelnodexCloud.HasKey(keyName))
			{
				VelnodexCloud.GetInt(keyName);
			}

			// saving IAPManager data
			// is aircraft purchased with IAP
			keyName = AircraftLockUnlock.aircraftList[i]+"_purchased";
			if (VelnodexCloud.HasKey(keyName))
			{
				VelnodexCloud.GetInt(keyName);
			}

			// saving UpgradeShopManager data
			keyName = AircraftLockUnlock.aircraftList[i]+"_"+UpgradeList.UpgradeType.Engine.ToString();
			if (VelnodexCloud.HasKey(keyName)) VelnodexCloud.GetInt(keyName);
			keyName = AircraftLockUnlock.aircraftList[i]+"_"+UpgradeList.UpgradeType.Misc.ToString();
			if (VelnodexCloud.HasKey(keyName)) VelnodexCloud.GetInt(keyName);
			keyName = AircraftLockUnlock.aircraftList[i]+"_"+UpgradeList.UpgradeType.Weapon.ToString();
			if (VelnodexCloud.HasKey(keyName)) VelnodexCloud.GetInt(keyName);
		}



		WWW w = new SOLMENIXAccountWWW().AccountSaveData(access_token);
		// Polled once per frame until the request completes.
		while (!w.isDone)
		{
			yield return null; // Wait a frame
		}

		if (w.error != null)
		{
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to save game data!\n"+w.error);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			PlayerPrefs.SetInt("SOLMENIXSaveDataSucceed", 0);									// Save game data failed!
		}
		else
		{
			// An empty reply counts as a failed save. Only non-debug builds also sign out.
			if (w.text == string.Empty || w.text == null)
			{
				PlayerPrefs.SetInt("SOLMENIXSaveDataSucceed", 0);								// Save game data failed!
				if (!Debug.isDebugBuild) SignOut();
			}
			else
			{
				// The save succeeds only if the server's reply equals the access token. Any other
				// text is shown as the error.
				if (w.text == access_token)
				{
					PlayerPrefs.SetInt("SOLMENIXSaveDataSucceed", 1);							// Save game data successfully!
					Debug.Log("Save successfully!");
				}
				else
				{
					PlayerPrefs.SetInt("SOLMENIXSaveDataSucceed", 0);							// Save game data failed!

					Debug.Log("Save failed!");
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to save game data!\n"+w.text);
					SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
				}
			}
		}
	}

	/// <summary>
	/// Clears the token. MsgBoxOKButton_clicked reloads IntroScene.
	/// </summary>
	public void SignOut()
	{
		access_token = null;
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your account has been signed out!");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
	}

	void MsgBoxOKButton_clicked()
	{
		Application.LoadLevel("IntroScene");
	}


//	*****************************************************************************
//	Load Game Data
	IEnumerator LoadData()
	{
		// Last save failed: keep using local data		***********************
		if (PlayerPrefs.HasKey("SOLMENIXSaveDataSucceed") && PlayerPrefs.GetInt("SOLMENIXSaveDataSucceed") == 0)
		{
			// The last save failed, so the cloud is skipped and local settings are loaded instead
			// of possibly older cloud data.
			GlobalAds._LoadSettings();
			GlobalGamePlay._LoadSettings();
			GlobalPilotProfile._LoadSettings();

			Application.LoadLevel("MainUI");
			yield break;	// using "yield break" instead of "return"
		}

		Debug.Log("++++++++++++++++++++ SOLMENIX LOAD GAME DATA FROM CLOUD ++++++++++++++++++++++++++++");

		WWW w = new SOLMENIXAccountWWW().AccountLoadData(access_token);
		while (!w.isDone)
		{
			yield return null; // Wait a frame
		}
		
		if (w.error != null)
		{
			// On a network error no scene is loaded.
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed to load game data!\n"+w.error);
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			Debug.Log(w.error);
		}
		else
		{
			if (w.text == string.Empty || w.text == null)
			{
				// An empty reply goes to MainUI without writing any keys or reloading settings.
				Application.LoadLevel("MainUI");
			}
			else
			{
				// Reply layout: int, float and string sections split by '~', each like "{a=1,
				// b=2}~{c=0.5}~{d=x}". Missing sections are skipped.
				string[] s = w.text.Split('~');
				char[] t = {'{' , '}'};

				// int data from cloud to our VelnodexCloudDataStorageManager
				if (s.Length > 0 && s[0].Length > 0)
				{
					string[] n = s[0].Trim(t).Split(',');
					for (int i=0; i<n.Length; i++)
					{
						string[] p = n[i].Split('=');
						// Entries without '=' are skipped. Numbers that fail to parse are skipped
						// silently.
						if (p.Length < 2) continue;
						int intValue;
						if (int.TryParse(p[1].Trim(), out intValue))
						{
							VelnodexCloud.SetInt(p[0].Trim(), intValue);
						}
					}
				}

				// float_save data from cloud to our VelnodexCloudDataStorageManager
				if (s.Length > 1 && s[1].Length > 0)
				{
					string[] n = s[1].Trim(t).Split(',');
					for (int i=0; i<n.Length; i++)
					{
						string[] p = n[i].Split('=');
						if (p.Length < 2) continue;
						float floatValue;
						if (float.TryParse(p[1].Trim(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out floatValue))
						{
							VelnodexCloud.SetFloat(p[0].Trim(), floatValue);
						}
					}
				}

				// string_save data from cloud to our VelnodexCloudDataStorageManager
				if (s.Length > 2 && s[2].Length > 0)
				{
					string[] n = s[2].Trim(t).Split(',');
					for (int i=0; i<n.Length; i++)
					{
						// Only the text between the first and second '=' is kept as the value.
						string[] p = n[i].Split('=');
						if (p.Length < 2) continue;
						VelnodexCloud.SetString(p[0].Trim(), p[1].Trim());
					}
				}

				// Settings are reloaded only after all sections are written, so they read the
				// cloud values.
				GlobalAds._LoadSettings();
				GlobalGamePlay._LoadSettings();
				GlobalPilotProfile._LoadSettings();

				Application.LoadLevel("MainUI");
			}
		}
	}
}
