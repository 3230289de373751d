using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a slider's value in the Text beside it: as a percentage, or as it is.
/// </summary>
public class ShowSliderValue : MonoBehaviour {

	public void UpdateLabel (float value)
	{
		GetComponent<Text> ().text = Mathf.RoundToInt (value * 100) + "%";
	}

	public void UpdateLabelRaw (float value)
	{
		GetComponent<Text> ().text = value.ToString ();
	}
}
