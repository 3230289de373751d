/*
 * Blinks the text every delay seconds, alternating between fully transparent and opaque red; delay
 * is read only once, at Start.
 */
using UnityEngine;

public class TextBlinking : MonoBehaviour {
	public UnityEngine.UI.Text text;
	bool toggle;

	public float delay = 0.25f;

	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate", delay, delay);
	}

	void SlowUpdate()
	{
		if (toggle)
		{
			toggle = false;
			text.color = new Color(0f,0f,0f,0f);
		}
		else
		{
			toggle = true;
			text.color = new Color(1f,0f,0f,1f);
		}
	}
}
