/*
 * Plays the attached Animation on Fire or Trigger, unless it is already playing.
 */
using UnityEngine;

public class PlayAnimationWhenFire : MonoBehaviour {
	private Animation ani;
	// Use this for initialization
	void Start () {
		ani = GetComponent<Animation>();
	}
	
	void Fire(){
		if(!ani.isPlaying)
			ani.Play();
	}
	
	void Trigger(){
	  Fire();
	}
}
