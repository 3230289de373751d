/*
 * Sets engine audio pitch and volume each frame from the body's speed plus a share of the car's
 * throttle.
 */
using UnityEngine;

public class CarMechanicSound : MonoBehaviour
{
	public Rigidbody mainRig;

	public AudioSource audio_Engine;
	public CarMechanicControl carMecControl;

	float speed;
	public float audio_idle_pitch = 0.3f;
	public float audio_accel_fact = 0.05f;

	public float audio_vol_fact = 1.5f;


	float throttle_factor;

	void Update ()
	{
		speed = mainRig.velocity.magnitude;

		if (carMecControl) {
			throttle_factor = Mathf.Abs (carMecControl.throttle * 0.2f);
		}
		
		// speed + speed*10 is 11 × speed, so at 2 m/s the pitch is 0.3 + 22 × 0.05 = 1.4, plus the
		// throttle term.
		audio_Engine.pitch = audio_idle_pitch + (speed + speed * 10f) * audio_accel_fact + throttle_factor;
		audio_Engine.volume = audio_Engine.pitch * audio_vol_fact + throttle_factor;
	}
}
