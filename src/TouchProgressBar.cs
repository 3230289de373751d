/*
 * Each frame, clamps val to [minVal, maxVal] and shifts the bar right from its start position by
 * that fraction of travelWidth.
 */
using UnityEngine;

public class TouchProgressBar : MonoBehaviour {
	public float val = 0;
	public float minVal =-1;
	public float maxVal = 1;
	public float travelWidth = 9.18f;
	private float barPos;
	
	private Vector3 orgPos;
	
	// Use this for initialization
	void Start () {
		orgPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		val = Mathf.Max(Mathf.Min(val, maxVal), minVal);
		// With the defaults, val 0 gives barPos 0.5, moving the bar 4.59 units right.
		barPos = (val - minVal)/ (maxVal - minVal);
		
		transform.localPosition = new Vector3(orgPos.x+(barPos*travelWidth), orgPos.y, orgPos.z);		
	}
}
