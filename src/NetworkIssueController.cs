using UnityEngine;

public class NetworkIssueController : MonoBehaviour {

	// To be set externally on network failure, and will show error message on next screen entry.
	public static string networkErrorString = string.Empty;

	void Start()
	{

		if(networkErrorString != string.Empty)
		{
			Debug.Log("Network Error Code:" +networkErrorString);

			switch(networkErrorString)
			{
			case "Error":
			case "ExceptionOnConnect":
                    

				this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Failed To Connect to game server.\nCheck your internet connection or Retry later.");
				this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

				break;

			default:
				
				this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unknown Network Error:\n" + networkErrorString);
				this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
				break;
			}
		}
		networkErrorString = string.Empty; //reset so won't show again if re-enter
	}
}
