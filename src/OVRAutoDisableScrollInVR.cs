/*
 * On the OCULUS_GO platform distribution, switches off this object's ScrollRect at startup.
 */
using UnityEngine;

public class OVRAutoDisableScrollInVR : MonoBehaviour {


	// Use this for initialization
	void Start () {
		if(GlobalDist.platDist == GlobalDist.PlatformDistribution.OCULUS_GO){
			GetComponent<UnityEngine.UI.ScrollRect>().enabled = false;
		}

	}
}
