using UnityEngine;

/// <summary>
/// Game play settings kept in the cloud save.
/// </summary>
public class GlobalGamePlay : MonoBehaviour {

	/// <summary>
	/// 1 aims the telescope sight with the device's gyro, 0 does not.
	/// </summary>
	public static int enableAIM_gyro_Control;

	public static void _LoadSettings() {
		enableAIM_gyro_Control = VelnodexCloud.GetInt("enableAIM_gyro_Control", 0);
	}
}
