using UnityEngine;

public class LocalEulerAngleCopy : MonoBehaviour {
	
	public Transform tSource;
	public Transform tDest;
	
	// Update is called once per frame
	void Update () {
		// Local angles are copied, so world rotations match only when both parents are aligned.
		tDest.localEulerAngles = tSource.localEulerAngles;
	}
}
