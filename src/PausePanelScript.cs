/*
 * Pauses and resumes play from the tapPause button or direct calls: pausing stores the time scale,
 * zeroes it, mutes audio, shows the panel and broadcasts GamePause to the Player-tagged object;
 * resuming reverses each step and broadcasts GameResume.
 */
using UnityEngine;

/// <summary>
/// The in-flight pause panel: stops game time and sound and freezes the player's aircraft until
/// resumed.
/// </summary>
public class PausePanelScript : MonoBehaviour {

	public GameObject pausePanel;
	public bool isPaused;

	/// <summary>
	/// Restored on resume, so a game running at 0.5 returns to 0.5, not 1.
	/// </summary>
	private float prevTimeScale = 1f;

	void Start () {
		if (pausePanel) {
			pausePanel.SetActive (false);
		}
	}

	void TouchTap (string source) {
		if (source == "tapPause") {
			if (isPaused) {
				ResumeGame ();
			} else {
				PauseGame ();
			}
		}
	}

	public void PauseGame () {
		// Without this guard, a second pause would store the zero scale and resume would leave
		// time stopped.
		if (isPaused) {
			return;
		}
		isPaused = true;
		prevTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		AudioListener.pause = true;
		if (pausePanel) {
			pausePanel.SetActive (true);
		}
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player) {
			player.BroadcastMessage ("GamePause", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ResumeGame () {
		if (!isPaused) {
			return;
		}
		isPaused = false;
		Time.timeScale = prevTimeScale;
		AudioListener.pause = false;
		if (pausePanel) {
			pausePanel.SetActive (false);
		}
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player) {
			player.BroadcastMessage ("GameResume", SendMessageOptions.DontRequireReceiver);
		}
	}
}
