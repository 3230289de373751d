/*
 * Each time the object is enabled, waits delay seconds, then assigns animationClip to
 * targetAnimation and plays it.
 */
using UnityEngine;

public class PlayAnimationOnEnable : MonoBehaviour {
	public Animation targetAnimation;
	public AnimationClip animationClip;
	public float delay;

	void OnEnable()
	{
		Invoke("SlowEnable", delay);
	}

	void SlowEnable()
	{
		targetAnimation.clip = animationClip;
		targetAnimation.Play();
	}
}
