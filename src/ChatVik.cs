using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short list of status messages (deck crew calls, room notices). Each line shows for
/// messageLifeTime seconds; only the newest maxLines are kept.
/// </summary>
public class ChatVik : MonoBehaviour {

	public Text textChat;
	public int maxLines = 5;
	public float messageLifeTime = 10f;

	private List<string> lines = new List<string> ();
	private List<float> times = new List<float> ();

	public void AddMessage (string message) {
		lines.Add (message);
		times.Add (Time.time);
		while (lines.Count > maxLines) {
			lines.RemoveAt (0);
			times.RemoveAt (0);
		}
		ShowLines ();
	}

	void Update () {
		bool changed = false;
		while (times.Count > 0 && Time.time - times [0] > messageLifeTime) {
			lines.RemoveAt (0);
			times.RemoveAt (0);
			changed = true;
		}
		if (changed) {
			ShowLines ();
		}
	}

	void ShowLines () {
		if (textChat) {
			textChat.text = string.Join ("\n", lines.ToArray ());
		}
	}
}
