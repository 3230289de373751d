using UnityEngine;

public class AudioWillPause : MonoBehaviour {

	public bool PauseStatus;

	// The pause broadcasts GamePause/GameResume to the player's aircraft.
	void GamePause() { Pause(true); }
	void GameResume() { Pause(false); }
	
	/// <summary>
	/// Mutes rather than pauses, so the clip keeps its position running while paused.
	/// </summary>
	void Pause(bool status)
	{
		PauseStatus = status;
		GetComponent<AudioSource>().mute = status;
	}
}
