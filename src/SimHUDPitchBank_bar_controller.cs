/*
 * Shows the pitch and bank guide bars only while the autopilot is active, offsetting them by 0.03
 * units per unit of the autopilot's pitch and roll outputs; the bank bar moves opposite to roll.
 */
using UnityEngine;

public class SimHUDPitchBank_bar_controller : MonoBehaviour {
	
	public SimPlaneAutoPilot planeAutoPilot;
	public Transform tPitchBar;
	public Transform tBankBar;

	float pitch_move_factor = 0.03f;
	float bank_move_factor = -0.03f;


	void Update () {
	
		if (planeAutoPilot.activate_auto_pilot) {
		
			tPitchBar.GetComponent<Renderer>().enabled = true;
			tPitchBar.transform.localPosition = new Vector3(0, planeAutoPilot.outPitch * pitch_move_factor, 0);
			
			// A missing bank bar ends the frame after the pitch bar has been handled.
			if( tBankBar == null) return;
			
			tBankBar.GetComponent<Renderer>().enabled = true;
			tBankBar.transform.localPosition = new Vector3(planeAutoPilot.outRoll * bank_move_factor, 0, 0);

		} else {

			tPitchBar.GetComponent<Renderer>().enabled = false;
			
			if( tBankBar == null) return;
			
			tBankBar.GetComponent<Renderer>().enabled = false;

		}

	}
	
}
