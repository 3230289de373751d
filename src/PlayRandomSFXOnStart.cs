using System;
using UnityEngine;

public class PlayRandomSFXOnStart : MonoBehaviour
{
	public AudioClip[] clips;
	public GameObject objToEnable;
	
	void Start ()
	{
		// clips must not be empty; int Range excludes its maximum, so every clip can be picked.
		GetComponent<AudioSource>().PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
		
		// A chance to turn on a dmg effect out of control
		// for example, a smoke effect, or an engine fire...etc.
		if(objToEnable && UnityEngine.Random.Range(1,10) == 5)
			objToEnable.SetActive(true);

	}
}
