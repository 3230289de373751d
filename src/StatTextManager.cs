/*
 * Shows a stack of status lines, newest on top, for five seconds after the latest AddText call,
 * and plays a sound each time.
 */
using UnityEngine;

public class StatTextManager : MonoBehaviour {
	public UnityEngine.UI.Text textStatText;
	public AudioSource aud;

	string prevStr;

	// Use this for initialization
	void Start () {
		textStatText.enabled = false;
		textStatText.text = string.Empty;
	}

	public void AddText(string str)
	{
		// A repeat of the previous line is not stacked again, but it still restarts the
		// five-second timer and plays the sound.
		if (str != prevStr)
		{
			textStatText.text = str + "\n" + textStatText.text;
			prevStr = str;
		}
		textStatText.enabled = true;

		if (IsInvoking("DisableText"))
		{
			CancelInvoke("DisableText");
		}
		Invoke("DisableText",5f);

		aud.enabled = true;
		aud.Play();
	}

	void DisableText()
	{
		textStatText.enabled = false;
	}

	public void Clear()
	{
		textStatText.text = string.Empty;
	}
}
