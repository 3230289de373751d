/*
 * On OCULUS_GO, and only in the "MainGamePlay" scene, shrinks this transform to 0.3 scale.
 */
using UnityEngine;

public class OVRUIHalfSize : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(GlobalDist.platDist == GlobalDist.PlatformDistribution.OCULUS_GO && Application.loadedLevelName == "MainGamePlay"){
			this.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
		}
	}
}
