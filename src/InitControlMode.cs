/*
 * On Awake, finds a BasicTouchControlManager and applies the configured control mode, which is
 * VEHICLE unless set otherwise.
 */
using UnityEngine;

public class InitControlMode : MonoBehaviour {
	public BasicTouchControlManager.ControlMode controlMode=BasicTouchControlManager.ControlMode.VEHICLE;

	void Awake(){
		FindObjectOfType<BasicTouchControlManager>().SetControlMode(controlMode);
	} // Awake()
}
