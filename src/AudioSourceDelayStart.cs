/*
 * Mutes the AudioSource in Awake, then unmutes it delayMuteTime seconds after Start.
 */
using UnityEngine;

public class AudioSourceDelayStart : MonoBehaviour {

	public float delayMuteTime = 5.0f;

	void Awake () {
		GetComponent<AudioSource>().mute = true;
	}
	void Start () {
		Invoke("SlowStart", delayMuteTime);
	}
	void SlowStart () {
		GetComponent<AudioSource>().mute = false;
	}
}
