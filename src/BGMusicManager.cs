using UnityEngine;

/// <summary>
/// Plays one of the menu's background songs, such as the chosen nation's.
/// </summary>
public class BGMusicManager : MonoBehaviour {

	public AudioClip[] songs;

	public void PlaySingleSong (int index)
	{
		AudioSource audioSource = GetComponent<AudioSource> ();
		audioSource.clip = songs [index];
		audioSource.loop = true;
		audioSource.Play ();
	}
}
