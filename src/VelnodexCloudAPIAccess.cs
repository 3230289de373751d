/*
 * Receives named messages from other components and forwards transaction records, callsign
 * registration and fraud reports to the VelnodexCloudAPI found in the scene, polling each request
 * until it is done. The public static strings equal the private coroutine names, so senders pass
 * them to SendMessageUpwards or BroadcastMessage.
 */
using UnityEngine;
using System.Collections;

public class VelnodexCloudAPIAccess : MonoBehaviour {

	public static string SaveTransactionData = "_SaveTransactionData";
	public static string SaveTransactionDataShort = "_SaveTransactionDataShort";
	public  static string FraudReport = "_FraudReport";

	/// <summary>
	/// Static, so callsign registration happens at most once per application run even if this
	/// component starts again.
	/// </summary>
	public static bool application_started = false;

    // Use this for initialization
    void Start () {

		GlobalPilotProfile._LoadSettings();

	  if(!VelnodexCloudDataSaveRestoreManager.didFreshStarted)
	  {
			// Invoke reaches the private LateStart by name after three seconds.
			this.Invoke("LateStart",3);
	  }
    }

	private void LateStart()
	{
		if (!application_started) 
		{
			application_started = true;
 		if(GlobalPilotProfile.profileCallsign.ToLower() != "guest")
			{
				this.BroadcastMessage("_RegisterCallsign", GlobalPilotProfile.profileCallsign, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
    
    private IEnumerator _SaveTransactionData(string purchaseData){
		
		// A game data save is broadcast to this object and its children before the upload request
		// is made.
		this.BroadcastMessage("SaveGameData",   SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0);

		var www = FindObjectOfType<VelnodexCloudAPI>().SaveTransactionData(GlobalPilotProfile.profileCallsign,purchaseData);
		while (!www.isDone) 
		{
			yield return null;
		}
	}
	private IEnumerator _SaveTransactionDataShort(string purchaseData){
		
		this.BroadcastMessage("SaveGameData",   SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0);

		var www = FindObjectOfType<VelnodexCloudAPI>().SaveTransactionDataShort(GlobalPilotProfile.profileCallsign,purchaseData);
		while (!www.isDone) 
		{
			yield return null;
		}
	}


	private IEnumerator _RegisterCallsign(string callsign){

		var www = FindObjectOfType<VelnodexCloudAPI>().RegisterCallsign(callsign);
		while (!www.isDone) 
		{
			yield return null;
		}
	}

	private IEnumerator _FraudReport(string info){
		
		var www = FindObjectOfType<VelnodexCloudAPI>().FraudReport(GlobalPilotProfile.profileCallsign, info);
		while (!www.isDone) 
		{
			yield return null;
		}
	}
}
