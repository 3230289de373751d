/*
 * Resets the rudder slider to its centre value 0.5 and logs the current slider value on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class RudderUI_Handler : MonoBehaviour
{
	public Slider ruddleSlider;
	public void RuddleDefault()
	{	
		ruddleSlider.value = 0.5f;
	}
	
	public void RuddleSlideValue()
	{	Debug.Log(ruddleSlider.value);
	}
}
