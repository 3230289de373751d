using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 618

/// <summary>
/// Runs a device check with the login limit forced to one, then puts the previous limit back.
/// </summary>
public class ForceSingleDeviceLoginOnEnable : MonoBehaviour {

	int temp;
	void OnEnable() {
		// record playfab device login limit
		temp = PlayfabDeviceNumLimitController.max_device_login_limit;
		// set single device login setting overrides
		PlayfabDeviceNumLimitController.max_device_login_limit = 1;
		PlayfabDeviceNumLimitController.first_time = true;
		// The check takes the limit when it starts, so the original value may be restored as
		// soon as the call returns.
		FindObjectOfType<PlayfabDeviceNumLimitController> ().CheckDeviceNumLimit ();
		// reset playfab device login limit
		PlayfabDeviceNumLimitController.max_device_login_limit = temp;
	}
}
