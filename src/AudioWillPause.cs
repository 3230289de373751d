using UnityEngine;

public class AudioWillPause : MonoBehaviour {

	// linked to RefereeManager
	public bool PauseStatus;
	
	/// <summary>
	/// Mutes rather than pauses, so the clip keeps its position running while paused.
	/// </summary>
	void Pause(bool status)
	{
		PauseStatus = status;
		GetComponent<AudioSource>().mute = status;
	}
}
