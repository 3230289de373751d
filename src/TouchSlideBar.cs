/*
 * Maps a TouchReceiver's horizontal output, about -0.5 to 0.5, onto val from 0 to 1; setValue does
 * the reverse by placing this object and recomputing output.
 */
using UnityEngine;

public class TouchSlideBar : MonoBehaviour {
	public TouchReceiver touchSlideBar;
	private float minVal = 0;
	public float val = 0.5f;
	private float maxVal = 1;

	public void setValue(float newVal){
		float newPos = ((((newVal-minVal)) / (maxVal - minVal))) - 0.5f;
				
		// With newVal 0.75, newPos is 0.25; limits of ±0.25 span 0.5, so the bar sits 0.125 right
		// of orgPos.
		float targetX = (newPos * Mathf.Abs (touchSlideBar.travelLimitMax.x - touchSlideBar.travelLimitMin.x)) + touchSlideBar.orgPos.x;
		transform.localPosition = new Vector3 (targetX, transform.localPosition.y, transform.localPosition.z);
		touchSlideBar.calcOutput ();
		val = newVal;
	}

	void Update () {
        val = ((touchSlideBar.output.x + 0.5f) * (maxVal - minVal)) + minVal;
	}
}
