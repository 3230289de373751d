/*
 * Shows the throttle slider value every frame as a whole percentage, so 0.456 becomes "46%".
 */
using UnityEngine;
using UnityEngine.UI;

public class ThrottleUI_Handler : MonoBehaviour
{
	public Slider throttleSlider;
	public Text throttlePercentageText;

	void Update()
	{
		float _num = throttleSlider.value * 100;
		throttlePercentageText.text = _num.ToString("0") + "%";
	}
}
