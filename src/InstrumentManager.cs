/*
 * Sets up the cockpit instruments once in Awake, then each frame shows the cockpit-only group
 * while the main camera's object is on layer 10 and hides it otherwise.
 */
using UnityEngine;

public class InstrumentManager : MonoBehaviour {

	public GameObject enableInCockpitOnly;
	public GameObject GMeter;
	public GameObject ASI;
	public GameObject ALT;
	public bool isNoGMeterGauge = true;
	
	void Awake(){
		if (GlobalNetwork.isNoBlackOut && isNoGMeterGauge) {
				GMeter.SetActive (false);
		}
		
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic) {
				// Reparenting places ASI and ALT under the cockpit-only object, so they are hidden
				// along with it.
				ASI.transform.parent = enableInCockpitOnly.transform;
				ALT.transform.parent = enableInCockpitOnly.transform;
		}
	}
	void Update () {
				if (Camera.main.gameObject.layer == 10) {
						enableInCockpitOnly.SetActive (true);
				} else {
						enableInCockpitOnly.SetActive (false);
				}
	}
}
