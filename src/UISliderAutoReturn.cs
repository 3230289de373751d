/*
 * Holds a UI Slider at returnValue except while a pointer is pressed on this object, snapping back
 * every frame after release and whenever enabled or disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISliderAutoReturn : MonoBehaviour , IPointerUpHandler, IPointerDownHandler {
	
	public Slider targetSlider;
	public float returnValue = 1.0f;
	/// <summary>
	/// Starts locked, so the slider rests at returnValue until the first press.
	/// </summary>
	bool isLocked = true;

	public void OnPointerUp(PointerEventData eventData )
	{
		isLocked = true;  
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		isLocked = false;
	}
	
	void OnEnable () {
		targetSlider.value = returnValue;
	}
	
	void OnDisable () {
		targetSlider.value = returnValue;
	}
	
	void Update () {
		
		if(isLocked) {
			targetSlider.value = returnValue;
		}
	}
	
	
	
}
