using UnityEngine;

public class LocalPositionCopy : MonoBehaviour {

	public Transform tSource;
	public Transform tDest;

// Update is called once per frame
void Update () {
	// Local positions are copied, so world positions match only when both parents coincide.
	tDest.localPosition = tSource.localPosition;
}
}
