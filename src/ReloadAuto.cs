using UnityEngine;

public class ReloadAuto : MonoBehaviour {

	public float delaytime_ins_s = 120; // seconds

	void Start () {
		InvokeRepeating("SlowUpdate", delaytime_ins_s, delaytime_ins_s);
	}
	
	/// <summary>
	/// Rearms this object every delaytime_ins_s seconds and, when online, tells the network copy
	/// as well.
	/// </summary>
	void SlowUpdate () {
		BroadcastMessage("ReLoad", SendMessageOptions.DontRequireReceiver);
		if(PhotonNetwork.connected) {
			BroadcastMessage("ReloadNetwork", SendMessageOptions.DontRequireReceiver);
			SendMessageUpwards("ReloadNetwork", SendMessageOptions.DontRequireReceiver);
		}
	}

}
