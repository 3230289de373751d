using UnityEngine;

/// <summary>
/// Copies volume and pitch from original each frame, overwriting local changes.
/// </summary>
public class AudioSourceCopy : MonoBehaviour {

	public AudioSource original;

	// Update is called once per frame
	void Update () {
		GetComponent<AudioSource>().volume = original.volume;
		GetComponent<AudioSource>().pitch = original.pitch;
	}
}
