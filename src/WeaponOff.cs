/*
 * Answers ReplyWithDesc by sending displayInfo upward as UpdateDesc.
 */
using UnityEngine;


public class WeaponOff : MonoBehaviour {

	public string displayInfo = "OFF";

	void ReplyWithDesc(){
		SendMessageUpwards("UpdateDesc", displayInfo, SendMessageOptions.DontRequireReceiver);
	}

}
