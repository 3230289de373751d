using UnityEngine;

public class ReloadAuto : MonoBehaviour {

	public float delaytime_ins_s = 120; // seconds

	void Start () {
		
	}
	
	/// <summary>
	/// Rearms this object and, when online, tells the network copy as well. The method is only
	/// reached through an external invoke or message.
	/// </summary>
	void SlowUpdate () {
		BroadcastMessage("ReLoad", SendMessageOptions.DontRequireReceiver);
		if(PhotonNetwork.connected) {
			BroadcastMessage("ReloadNetwork", SendMessageOptions.DontRequireReceiver);
			SendMessageUpwards("ReloadNetwork", SendMessageOptions.DontRequireReceiver);
		}
	}

}
