/*
 * Shifts each listed RectTransform's anchored position by paddingLeft and paddingTop whenever the
 * SetUILayout message arrives.
 */
using UnityEngine;
using UnityEngine.UI;


public class ResSpecificUILayout : MonoBehaviour {
	public float paddingLeft;
	public float paddingTop;
	public RectTransform[] affectedGameObjects;

	void SetUILayout()
	{
		foreach(RectTransform rt in affectedGameObjects)
		{
			// The padding is added to the current position rather than set, so every call moves
			// the element again.
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x+paddingLeft, rt.anchoredPosition.y+paddingTop);
		}
	}
}
