/*
 * Plays the attached audio source on a TouchTap message, unless it is already playing.
 */
using UnityEngine;

public class PlayOnTap : MonoBehaviour {

	void TouchTap(string source)
	{
		if(GetComponent<AudioSource>() != null && GetComponent<AudioSource>().isPlaying == false)
		{
			GetComponent<AudioSource>().Play();
		}
	}
}
