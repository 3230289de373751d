/*
 * Makes a secondary sound follow a controller source. Its volume scales with platform speed, and
 * its pitch is the controller's pitch raised to pitchPower and multiplied by pitchFactor. It stays
 * muted for the first three seconds.
 */
using UnityEngine;

public class AudioSourceExtControl : MonoBehaviour {
	
	public bool isSyncPitch = true;
	public float pitchPower = 1;
	public float pitchFactor = 1;
	public float speedVolumeFactor = 25;
	private float speedFactor = 1;
	
	public Rigidbody rig_platform;
	public AudioSource controllerAudioSource;
	private AudioSource localAudio;
	
	void Awake ()
	{	
		localAudio = GetComponent<AudioSource>();
		localAudio.priority = 128;
		localAudio.mute = true;
	}
	
	// Use this for initialization
	void Start () {
		Invoke("SlowStart", 3);
	}

	void SlowStart()
	{
		localAudio.mute = false;
	}
	
	void Update () {
		if(rig_platform)
		{
			// At the default factor of 25, a speed of 50 doubles the controller's volume. Without
			// a rigidbody the factor stays at 1.
			speedFactor = rig_platform.velocity.magnitude/speedVolumeFactor;
		}
		
		localAudio.volume = controllerAudioSource.volume * speedFactor;
		
		localAudio.pitch = Mathf.Pow(controllerAudioSource.pitch, pitchPower) * pitchFactor;
	}
}
