/*
 * Drives a tracked vehicle's left and right track animations and its engine and track audio from
 * the rigidbody's motion. Each frame, speed gives a base rate and the local yaw rate adds a turn
 * term, so turning speeds up one track and slows the other. The published clip speeds are also
 * read by TrackScroll.
 */
using UnityEngine;

public class TrackAnimation : MonoBehaviour {

	public Rigidbody mainRig;
	public AnimationClip clip_L_Track;
	public AnimationClip clip_R_Track;
	public AudioSource audio_Engine;
	public AudioSource audio_Track;
	
	private float turn_factor;
	private float speed_factor;
	public float speedSense = 5.0f;
	public float turnSense = 30.0f;
	
	private float speed;
	private float angular_vel;
	private float angular_vel_abs;
	private float direction_factor;
	
	public float clip_L_spd;
	public float clip_R_spd;
	
	Transform t;
	
	// Audio variables
	public float audio_idle_pitch = 0.30f;
	public float audio_accel_fact = 0.05f;
	
	void Start() {
	
		speedSense *= 0.75f;
		
		t = transform;
		
		PrepareAnimation(clip_L_Track);
		PrepareAnimation(clip_R_Track);
	}
	
	void Update() {
		
		speed = mainRig.velocity.magnitude;
		
		angular_vel = t.InverseTransformDirection(mainRig.angularVelocity).y;
		
		angular_vel_abs = Mathf.Abs( angular_vel );
		
		// This factor is 1 when moving straight ahead, 0 when moving sideways at 90 degrees, and
		// down to -1 when reversing.
		direction_factor = 1.0f - Vector3.Angle( mainRig.velocity, transform.forward )/90.0f;
		
		speed_factor = speedSense * speed;
		turn_factor = angular_vel * turnSense * direction_factor;
		
		// The clamp at zero comes before the multiply, so when reversing, a negative
		// direction_factor gives negative speeds and the tracks run backwards.
		clip_L_spd = Mathf.Max( speed_factor + turn_factor, 0.0f ) * direction_factor;
		clip_R_spd = Mathf.Max( speed_factor - turn_factor, 0.0f ) * direction_factor;
		
		// This is to scroll the tracks.
		GetComponent<Animation>()[clip_L_Track.name].speed = clip_L_spd;
		GetComponent<Animation>()[clip_R_Track.name].speed = clip_R_spd;
		
		// Engine sounds
		audio_Engine.pitch = audio_idle_pitch + (speed + (angular_vel_abs*10.0f))*audio_accel_fact;
		// Volume reuses the pitch, so at idle the volume is 0.3 and it grows with speed and
		// turning.
		audio_Engine.volume = ( audio_Engine.pitch );
		
		audio_Track.pitch = audio_Engine.pitch;
		audio_Track.volume = ( (speed + (angular_vel_abs*10.0f))*audio_accel_fact ) * 0.5f;
	}
	
	void PrepareAnimation (AnimationClip clip) {
		
		GetComponent<Animation>()[clip.name].blendMode = AnimationBlendMode.Blend;
		
		GetComponent<Animation>().Blend(clip.name);
		GetComponent<Animation>()[clip.name].speed = 0.0f;	// Tracks will be animated according to velocities
	}
	
	void EngineFailed() {
		
		audio_Engine.volume = 0.0f;
		audio_Track.volume = 0.0f;
		
		Destroy( GetComponent<TrackAnimation>() );
	}
}
