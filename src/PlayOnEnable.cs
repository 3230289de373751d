/*
 * Every time this object becomes enabled, plays clip once through source.
 */
using UnityEngine;

public class PlayOnEnable : MonoBehaviour {
	public AudioSource source;
	public AudioClip clip;

	void OnEnable()
	{
		source.PlayOneShot(clip);
	}
}
