/*
 * Holds static snapshot flags and a snapshot name shared by every instance; a successful
 * authentication clears the load flag, so later successes skip that branch, and ShowSnapshots only
 * logs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AndroidGameSaveController : MonoBehaviour
{
	public static bool enableSaveSnapshot = false;

	public static string snapShotName = "playerAccount3";
	public static bool enableLoadSnapshot = true;

	static public void DeleteSnapshot()
	{


	}

	// Called when the user successfully logs into Google Play Games
	void _authenticationSucceededEvent()
	{
		if (enableLoadSnapshot)
		{
			enableLoadSnapshot = false;
		}
	}


	public void ShowSnapshots()
	{
		Debug.Log("Showing Snapshots");
	}

	void SaveGameData()
	{
	}

	void LoadGameData()
	{
	}

}

[System.Serializable]
class AndroidPlayerData
{
	public Hashtable hash_string;
	public Hashtable hash_float;
	public Hashtable hash_int;
}
