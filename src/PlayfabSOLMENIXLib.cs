/*
 * Keeps the pilot profile and aircraft state in step between VelnodexCloud and PlayFab user data.
 * Other code raises the static request flags, and Update consumes them each frame by broadcasting
 * UploadAllData or calling DownloadAllData. A download copies each PlayFab key that is present
 * into VelnodexCloud, then calls GlobalPilotProfile._ReadDataFromPrefs. An upload reads
 * GlobalPilotProfile fields and sends them as a timed series of batched UpdatePlayerData calls.
 * The static uploading_data and prevent_download_data flags are shared by both paths, so a running
 * upload blocks new uploads and keeps downloaded data from being applied until it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab;

/// <summary>
/// Start fetches PlayfabLib with GetComponent and every request goes through it, so it must sit on
/// the same GameObject.
/// </summary>
[RequireComponent(typeof(PlayfabLib))]
public class PlayfabSOLMENIXLib : MonoBehaviour
{
    /// <summary>
    /// Assign this in the Inspector, because Start and UploadAllData use it without a null check;
    /// it is shown only while a logged-in upload runs.
    /// </summary>
    public GameObject savingDataPanel;
    /// <summary>
    /// Request flags that other code writes and Update polls. Each flag is cleared as soon as it is
    /// read, so a request skipped because an operation is already running is dropped, not queued.
    /// </summary>
    public static bool _downloadAllData = false;
    public static bool _uploadAllData_fast = false;
    public static bool _uploadAllData = false;

	/// <summary>
	/// True from the start of UploadAllData to its end; while it is set, Update skips download
	/// requests and OnGetPlayerDataSuccess discards any result that arrives.
	/// </summary>
	public static bool prevent_download_data = false;
	/// <summary>
	/// Set only when an upload actually begins sending (client logged in), so it blocks further
	/// upload requests only while network sends are in progress.
	/// </summary>
	public static bool uploading_data = false;
    /// <summary>
    /// Set by any request that fails through OnPlayFabGenericFailure and never cleared in this
    /// class, so it reports whether a failure happened at any point.
    /// </summary>
    public static bool failure_detected = false;
    private PlayfabLib playfablib;
    /// <summary>
    /// Base spacing in seconds between batched requests; a full upload uses it as is and a fast
    /// upload doubles it.
    /// </summary>
    private float _upload_delay = 0.2f;
    
    


    void Start()
    {
        // Hidden at startup so the panel appears only during an upload.
        savingDataPanel.SetActive(false);
        playfablib = GetComponent<PlayfabLib>();        
    }


    void Update()
    {
        // Checked in a fixed order: fast upload, full upload, then download.
        if (_uploadAllData_fast)
        {
            _uploadAllData_fast = false;
            if (!uploading_data)
            {
	 	        // false selects the fast variant, which uses doubled delays and sends no aircraft
	 	        // records; BroadcastMessage reaches the private UploadAllData by name on this
	 	        // object and its children.
	 	        BroadcastMessage("UploadAllData", false);
            }
        }
        if (_uploadAllData)
        {
            _uploadAllData = false;
            if (!uploading_data)
            {
                // true selects the full variant, which uses the base delay and also sends one
                // record per aircraft.
                BroadcastMessage("UploadAllData", true);                
            }
        }
        if (_downloadAllData)
        {
            _downloadAllData = false;
            if (!prevent_download_data)
            {
	 	        DownloadAllData();
            }
        }

    }


      

    /// <summary>
    /// A logged-out player gets only the local profile refresh; a logged-in player gets an
    /// asynchronous fetch whose result goes to OnGetPlayerDataSuccess or OnPlayFabGenericFailure.
    /// </summary>
    public void DownloadAllData()
	{
        if (!PlayFabClientAPI.IsClientLoggedIn()) {
            GlobalPilotProfile._ReadDataFromPrefs();   // Get data offline if not logged in
            return;
        }
        playfablib.GetPlayerData(OnGetPlayerDataSuccess, OnPlayFabGenericFailure);
	}

    /// <summary>
    /// Copies each known key found in the result into VelnodexCloud and leaves local values alone
    /// for keys the result lacks. The early return matters because the fetch may have started
    /// before an upload began, and applying it mid-upload would overwrite the values being saved.
    /// </summary>
    private void OnGetPlayerDataSuccess(GetUserDataResult result)
    {  

		if (prevent_download_data)
		{
			return;
		}

		Debug.Log("Got user data:");

        // Lock/Unlock aircraft
        for (int x = 0; x < AircraftLockUnlock.aircraftList.Length; x++) {
            // Five keys are tried for each aircraft name: the bare name, name_purchased and one
            // per upgrade type; for an aircraft X these are X, X_purchased, X_Engine, X_Misc and
            // X_Weapon.
            string key = string.Empty;

            key = AircraftLockUnlock.aircraftList[x];
            if (result.Data.ContainsKey(key))
            {
                // int.Parse throws on a non-integer value, which would abort the handler before
                // the remaining keys and the final profile refresh run.
                VelnodexCloud.SetInt(key, int.Parse(result.Data[key].Value));
            }

            key = AircraftLockUnlock.aircraftList[x] + "_purchased";
            if (result.Data.ContainsKey(key))
            {
                VelnodexCloud.SetInt(key, int.Parse(result.Data[key].Value));
            }

            key = AircraftLockUnlock.aircraftList[x] + "_" + UpgradeList.UpgradeType.Engine.ToString();
            if (result.Data.ContainsKey(key))
            {
                VelnodexCloud.SetInt(key, int.Parse(result.Data[key].Value));
            }

            key = AircraftLockUnlock.aircraftList[x] + "_" + UpgradeList.UpgradeType.Misc.ToString();
            if (result.Data.ContainsKey(key))
            {
                VelnodexCloud.SetInt(key, int.Parse(result.Data[key].Value));
            }


            key = AircraftLockUnlock.aircraftList[x] + "_" + UpgradeList.UpgradeType.Weapon.ToString();
            if (result.Data.ContainsKey(key))
            {
                VelnodexCloud.SetInt(key, int.Parse(result.Data[key].Value));
            }
        }

        
        // USA
        ReadInt("usa_profile_AA_Kills", result.Data);
        ReadInt("usa_profile_AA_Kills", result.Data);
        ReadInt("usa_profile_AG_Kills", result.Data);
        ReadInt("usa_profile_NVAL_Kills", result.Data);
        ReadInt("usa_profile_Friendly_Kills", result.Data);
        ReadInt("usa_profile_total_points", result.Data);
        ReadInt("usa_profile_victory", result.Data);

        ReadInt("usa_profile_death", result.Data);
        ReadInt("usa_profile_ejection", result.Data);
        ReadInt("usa_profile_rescues", result.Data);
        // The extra key at the end of each block (profileMaxG, conversion limit, medal counts)
        // matches the upload batch it is sent in, not the country.
        ReadFloat("profileMaxG", result.Data);


        // Royal
        ReadInt("british_profile_AA_Kills", result.Data);
        ReadInt("british_profile_AG_Kills", result.Data);
        ReadInt("british_profile_NVAL_Kills", result.Data);
        ReadInt("british_profile_Friendly_Kills", result.Data);
        ReadInt("british_profile_total_points", result.Data);
        ReadInt("british_profile_victory", result.Data);

        ReadInt("british_profile_death", result.Data);
        ReadInt("british_profile_ejection", result.Data);
        ReadInt("british_profile_rescues", result.Data);
        ReadInt("player_gold_conversion_limit", result.Data);

        // Germany
        ReadInt("german_profile_AA_Kills", result.Data);
        ReadInt("german_profile_AG_Kills", result.Data);
        ReadInt("german_profile_NVAL_Kills", result.Data);
        ReadInt("german_profile_Friendly_Kills", result.Data);
        ReadInt("german_profile_total_points", result.Data);
        ReadInt("german_profile_victory", result.Data);

        ReadInt("german_profile_death", result.Data);
        ReadInt("german_profile_ejection", result.Data);
        ReadInt("german_profile_rescues", result.Data);
        ReadInt("player_goldMedal_amount", result.Data);

        // Japan
        ReadInt("japan_profile_AA_Kills", result.Data);
        ReadInt("japan_profile_AG_Kills", result.Data);
        ReadInt("japan_profile_NVAL_Kills", result.Data);
        ReadInt("japan_profile_Friendly_Kills", result.Data);
        ReadInt("japan_profile_total_points", result.Data);
        ReadInt("japan_profile_victory", result.Data);

        ReadInt("japan_profile_death", result.Data);
        ReadInt("japan_profile_ejection", result.Data);
        ReadInt("japan_profile_rescues", result.Data);
        ReadInt("player_silverMedal_amount", result.Data);

        // Russia
        ReadInt("russian_profile_AA_Kills", result.Data);
        ReadInt("russian_profile_AG_Kills", result.Data);
        ReadInt("russian_profile_NVAL_Kills", result.Data);
        ReadInt("russian_profile_Friendly_Kills", result.Data);
        ReadInt("russian_profile_total_points", result.Data);
        ReadInt("russian_profile_victory", result.Data);

        ReadInt("russian_profile_death", result.Data);
        ReadInt("russian_profile_ejection", result.Data);
        ReadInt("russian_profile_rescues", result.Data);


        // Facebook points reward
        ReadFloat("LikedFB", result.Data);
        // The callsign is the only string value, so reading it involves no parsing that could
        // fail.
        ReadStr("profileCallsign", result.Data);



        // This is required as a dirty flag to indicate that all VelnodexCloud data is set
        GlobalPilotProfile._ReadDataFromPrefs();


    }


    /// <summary>
    /// Like ReadInt and ReadFloat below, writes only when the key exists; the value is stored
    /// without conversion.
    /// </summary>
    private void ReadStr(string key, Dictionary<string, UserDataRecord> _data) {
        if (_data.ContainsKey(key)) {
            VelnodexCloud.SetString(key, _data[key].Value);
        }
    }

    /// <summary>
    /// A stored "12" becomes 12, while "12.5" or an empty string makes int.Parse throw
    /// FormatException.
    /// </summary>
    private void ReadInt(string key, Dictionary<string, UserDataRecord> _data) {
        if (_data.ContainsKey(key)) {
            VelnodexCloud.SetInt(key, int.Parse(_data[key].Value));
        }
    }
    /// <summary>
    /// float.Parse uses the current culture, just as the float ToString calls in the upload do.
    /// </summary>
    private void ReadFloat(string key, Dictionary<string, UserDataRecord> _data) {
        if (_data.ContainsKey(key)) {
            VelnodexCloud.SetFloat(key, float.Parse(_data[key].Value));
        }
    }
    /// <summary>
    /// Sends the profile in seven batches, each preceded by a wait. With _upload_delay at 0.2, a
    /// full upload spends 7 × 0.2 = 1.4 s before the aircraft records, and a fast upload spends 7 ×
    /// 0.4 = 2.8 s in total. The coroutine never checks whether a send completed; failures surface
    /// only through OnPlayFabGenericFailure.
    /// </summary>
    private IEnumerator UploadAllData(bool is_full_upload)
	{

        Debug.Log("Upload data. Full data:" + is_full_upload);

		float upload_delay;
		if (is_full_upload == false)
        {
			upload_delay = _upload_delay * 2;
        } else
        {
			upload_delay = _upload_delay;
        }

		prevent_download_data = true;     // Prevent auto download of data while saving data is in progress
        // Called before the GlobalPilotProfile fields below are read; the download path makes the
        // same call after writing VelnodexCloud.
        GlobalPilotProfile._ReadDataFromPrefs();

        if (PlayFabClientAPI.IsClientLoggedIn() == true)
        {

            // Set together with showing the panel; the panel is hidden at the end of this branch,
            // and the flag is cleared after the branch.
            uploading_data = true;
            savingDataPanel.SetActive(true);

            yield return new WaitForSeconds(upload_delay);
            // Each batch holds at most ten keys: one country's nine stats plus at most one extra
            // value. Key names here must match the names OnGetPlayerDataSuccess reads back.
            playfablib.UpdatePlayerData(new Dictionary<string, string>() {
                //german
                {"german_profile_AA_Kills",GlobalPilotProfile.german_profile_AA_Kills.ToString()},
                {"german_profile_AG_Kills",GlobalPilotProfile.german_profile_AG_Kills.ToString()},
                {"german_profile_NVAL_Kills",GlobalPilotProfile.german_profile_NVAL_Kills.ToString()},
                {"german_profile_Friendly_Kills",GlobalPilotProfile.german_profile_Friendly_Kills.ToString()},
                {"german_profile_total_points",GlobalPilotProfile.german_profile_total_points.ToString()},
                {"german_profile_victory",GlobalPilotProfile.german_profile_victory.ToString()},

                {"german_profile_death",GlobalPilotProfile.german_profile_death.ToString()},
                {"german_profile_ejection",GlobalPilotProfile.german_profile_ejection.ToString()},
                {"german_profile_rescues",GlobalPilotProfile.german_profile_rescues.ToString()},

                {"player_goldMedal_amount",GlobalPilotProfile.player_goldMedal_amount.ToString()},
            }, OnPlayFabGenericFailure);

            yield return new WaitForSeconds(upload_delay);

            playfablib.UpdatePlayerData(new Dictionary<string, string>() {
                //japan
                {"japan_profile_AA_Kills",GlobalPilotProfile.japan_profile_AA_Kills.ToString()},
                {"japan_profile_AG_Kills",GlobalPilotProfile.japan_profile_AG_Kills.ToString()},
                {"japan_profile_NVAL_Kills",GlobalPilotProfile.japan_profile_NVAL_Kills.ToString()},
                {"japan_profile_Friendly_Kills",GlobalPilotProfile.japan_profile_Friendly_Kills.ToString()},
                {"japan_profile_total_points",GlobalPilotProfile.japan_profile_total_points.ToString()},
                {"japan_profile_victory",GlobalPilotProfile.japan_profile_victory.ToString()},

                {"japan_profile_death",GlobalPilotProfile.japan_profile_death.ToString()},
                {"japan_profile_ejection",GlobalPilotProfile.japan_profile_ejection.ToString()},
                {"japan_profile_rescues",GlobalPilotProfile.japan_profile_rescues.ToString()},

                {"player_silverMedal_amount",GlobalPilotProfile.player_silverMedal_amount.ToString()},
            }, OnPlayFabGenericFailure);

            yield return new WaitForSeconds(upload_delay);
            
            UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest { DisplayName = GlobalPilotProfile.profileCallsign };
            // The display name update has empty callbacks, so its failure neither sets
            // failure_detected nor stops the upload; the callsign is also stored as user data,
            // which is what the download path reads.
            PlayFabClientAPI.UpdateUserTitleDisplayName(request, result => { }, error => { return; }, null, null);
            playfablib.UpdatePlayerData(new Dictionary<string, string>() {
                {"profileCallsign",GlobalPilotProfile.profileCallsign}
            }, OnPlayFabGenericFailure);
            
            yield return new WaitForSeconds(upload_delay);
            playfablib.UpdatePlayerData(new Dictionary<string, string>() {
                //usa
                {"usa_profile_AA_Kills",GlobalPilotProfile.usa_profile_AA_Kills.ToString()},
                {"usa_profile_AG_Kills",GlobalPilotProfile.usa_profile_AG_Kills.ToString()},
                {"usa_profile_NVAL_Kills",GlobalPilotProfile.usa_profile_NVAL_Kills.ToString()},
                {"usa_profile_Friendly_Kills",GlobalPilotProfile.usa_profile_Friendly_Kills.ToString()},
                {"usa_profile_total_points",GlobalPilotProfile.usa_profile_total_points.ToString()},
                {"usa_profile_victory",GlobalPilotProfile.usa_profile_victory.ToString()},

                {"usa_profile_death",GlobalPilotProfile.usa_profile_death.ToString()},
                {"usa_profile_ejection",GlobalPilotProfile.usa_profile_ejection.ToString()},
                {"usa_profile_rescues",GlobalPilotProfile.usa_profile_rescues.ToString()},

                {"profileMaxG",GlobalPilotProfile.profileMaxG.ToString()},
            }, OnPlayFabGenericFailure);

            yield return new WaitForSeconds(upload_delay);
            playfablib.UpdatePlayerData(new Dictionary<string, string>() {
                //british
                {"british_profile_AA_Kills",GlobalPilotProfile.british_profile_AA_Kills.ToString()},
                {"british_profile_AG_Kills",GlobalPilotProfile.british_profile_AG_Kills.ToString()},
                {"british_profile_NVAL_Kills",GlobalPilotProfile.british_profile_NVAL_Kills.ToString()},
                {"british_profile_Friendly_Kills",GlobalPilotProfile.british_profile_Friendly_Kills.ToString()},
                {"british_profile_total_points",GlobalPilotProfile.british_profile_total_points.ToString()},
                {"british_profile_victory",GlobalPilotProfile.british_profile_victory.ToString()},

                {"british_profile_death",GlobalPilotProfile.british_profile_death.ToString()},
                {"british_profile_ejection",GlobalPilotProfile.british_profile_ejection.ToString()},
                {"british_profile_rescues",GlobalPilotProfile.british_profile_rescues.ToString()},

                {"player_gold_conversion_limit",GlobalPilotProfile.player_gold_conversion_limit.ToString()},
            }, OnPlayFabGenericFailure);

            yield return new WaitForSeconds(upload_delay);
            playfablib.UpdatePlayerData(new Dictionary<string, string>() {
                //russian
                {"russian_profile_AA_Kills",GlobalPilotProfile.russian_profile_AA_Kills.ToString()},
                {"russian_profile_AG_Kills",GlobalPilotProfile.russian_profile_AG_Kills.ToString()},
                {"russian_profile_NVAL_Kills",GlobalPilotProfile.russian_profile_NVAL_Kills.ToString()},
                {"russian_profile_Friendly_Kills",GlobalPilotProfile.russian_profile_Friendly_Kills.ToString()},
                {"russian_profile_total_points",GlobalPilotProfile.russian_profile_total_points.ToString()},
                {"russian_profile_victory",GlobalPilotProfile.russian_profile_victory.ToString()},

                {"russian_profile_death",GlobalPilotProfile.russian_profile_death.ToString()},
                {"russian_profile_ejection",GlobalPilotProfile.russian_profile_ejection.ToString()},
                {"russian_profile_rescues",GlobalPilotProfile.russian_profile_rescues.ToString()},
            }, OnPlayFabGenericFailure);

            yield return new WaitForSeconds(upload_delay);
            playfablib.UpdatePlayerData(new Dictionary<string, string>() {
                {"LikedFB",VelnodexCloud.GetFloat("LikedFB").ToString()},
            }, OnPlayFabGenericFailure);

            if (is_full_upload)
            {
                
                // Aircraft records are sent only on a full upload, after one more base delay.
                yield return new WaitForSeconds(upload_delay);

                // Save Locked/Unlocked aircraft
                for (int x = 0; x < AircraftLockUnlock.aircraftList.Length; x++)
                {
                    string key = string.Empty;
                    Dictionary<string, string> data = new Dictionary<string, string>();

                    // _purchased is always added, as "0" when the key is missing or not 1, so
                    // data.Count is at least one and each aircraft gets its own request; the other
                    // four keys are sent only if they exist locally.
                    key = AircraftLockUnlock.aircraftList[x] + "_purchased";
                    if (VelnodexCloud.HasKey(key) == true && VelnodexCloud.GetInt(key) == 1)
                        data.Add(key, "1");
                    else
                        data.Add(key, "0");

                    // the unlock and the upgrades, which the download restores too
                    foreach (string k in new string[] { AircraftLockUnlock.aircraftList[x],
                        AircraftLockUnlock.aircraftList[x] + "_" + UpgradeList.UpgradeType.Engine.ToString(),
                        AircraftLockUnlock.aircraftList[x] + "_" + UpgradeList.UpgradeType.Misc.ToString(),
                        AircraftLockUnlock.aircraftList[x] + "_" + UpgradeList.UpgradeType.Weapon.ToString() })
                        if (VelnodexCloud.HasKey(k))
                            data.Add(k, VelnodexCloud.GetInt(k).ToString());

                    if (data.Count > 0)
                    {
                        Debug.Log("Updating player DATA...." + Time.time);
                        playfablib.UpdatePlayerData(data, OnPlayFabGenericFailure);
                        // Pauses after each aircraft request, so aircraft records go out at most
                        // one per frame.
                        yield return new WaitForSeconds(0.001f);
                    }
                }
            }

            // Hidden only on the logged-in path, which is the only path that showed it.
            savingDataPanel.SetActive(false);
            Debug.Log("*********************** Upload Data Completed ***************************");
        } else
        {
            Debug.Log("*********************** Upload Data Failed - Not Logged In ***************************");
        }

        // Reached on both branches, so uploads and downloads are unblocked whether or not anything
        // was sent.
        uploading_data = false;
		prevent_download_data = false;
	}

    /// <summary>
    /// Shared failure callback for the fetch and every UpdatePlayerData batch; it logs the error
    /// and sets the flag but neither retries nor stops the upload sequence.
    /// </summary>
    private void OnPlayFabGenericFailure(PlayFabError error)
    {
        failure_detected = true;
        Debug.Log(error.GenerateErrorReport());
    }

}
