/*
 * Every two seconds after start, while a PlayFab client is logged in, reads the player's device
 * login and logout lists from player data into static fields. If this device's ID is on the logout
 * list, the ID is removed, the list is written back and a red message box is shown; its OK handler
 * quits the app. Otherwise, on the first such check only, an over-limit login list becomes the
 * logout list without this device, and this device is appended to the login list.
 */
using PlayFab;
using UnityEngine;
using System.Collections.Generic;

public class PlayfabDeviceNumLimitController : MonoBehaviour {

	public PlayfabLib playfablib;

	public static int max_device_login_limit = 1;
	public static bool first_time = true;
	public static string device_login_list = "";
	public static string device_logout_list = "";

	void Start () {
		InvokeRepeating("CheckDeviceNumLimit", 2.0f, 2.0f);
	}

	public void CheckDeviceNumLimit(){
		if (!PlayFabClientAPI.IsClientLoggedIn ()) {
			return;
		}
		int login_limit = max_device_login_limit;	// as it is now, not when PlayFab answers
		playfablib.GetPlayerData(
			(result) => {
				if( result.Data.ContainsKey("device_login_list") )
					device_login_list = result.Data["device_login_list"].Value;
				if( result.Data.ContainsKey("device_logout_list") )
					device_logout_list = result.Data["device_logout_list"].Value;
				if( device_logout_list != null && device_logout_list.Contains(GlobalSecurity.DeviceID()) ) {
					// Entries end with a comma, so removing "ID," drops this device's whole entry.
					device_logout_list = device_logout_list.Replace(GlobalSecurity.DeviceID()+",", "");
					playfablib.UpdatePlayerData(
						new Dictionary<string, string>(){ { "device_logout_list", device_logout_list }  },
						(error) => { return; } );
					SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
					SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Another device is using your game account!\nRelaunch the game to play on this device.");
					SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
				} else if( first_time ) {
					first_time = false;
					if( device_login_list != null ) {	
						string[] tmp = device_login_list.Split(new char[]{','});
						// Split keeps the empty piece after the final comma, so "a,b," gives three
						// items.
						if( tmp.Length > login_limit ) {
							device_logout_list = device_login_list.Replace(GlobalSecurity.DeviceID()+",", "");
							device_login_list = string.Empty;
						}
					}
					if( !device_login_list.Contains(GlobalSecurity.DeviceID()) ) {
						playfablib.UpdatePlayerData( 
							new Dictionary<string, string>(){ { "device_logout_list", device_logout_list }, { "device_login_list", device_login_list + GlobalSecurity.DeviceID()+"," }  },
							(error) => { return; } );
					}
				}
				return;
			},
			(error) => { return; } );
	}

	/// <summary>
	/// Reached when the message box's OK button is pressed.
	/// </summary>
	public void MsgBoxOKButton_clicked() {
		Application.Quit();
	}
}
