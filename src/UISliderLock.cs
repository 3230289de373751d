using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lets scripts set the value of the slider it sits on, such as the throttle at an air start.
/// </summary>
public class UISliderLock : MonoBehaviour {

	public void SetSliderValue (float value)
	{
		GetComponent<Slider> ().value = value;
	}
}
