/*
 * Two seconds after each enable, on OCULUS_GO only, deactivates every object in thingsToDisable,
 * then activates every object in thingsToEnable.
 */
using UnityEngine;

public class OVRDisableInVR : MonoBehaviour {
	public GameObject[] thingsToDisable;
	public GameObject[] thingsToEnable;
	
	void OnEnable() {
		Invoke("LateOnEnable", 2.0f); 
	}
	
	void LateOnEnable() {
		if(GlobalDist.platDist == GlobalDist.PlatformDistribution.OCULUS_GO){
			foreach(GameObject go in thingsToDisable){
				go.SetActive(false);
			}
			foreach(GameObject go in thingsToEnable){
				go.SetActive(true);
			}
		}
	}
}
