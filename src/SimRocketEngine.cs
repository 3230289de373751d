/*
 * Fire starts thrust, flame, sound and the listed objects, then schedules StopEngine after
 * duration seconds, which ends thrust and destroys the object. While active, FixedUpdate turns
 * gravity off and pushes the body along this transform's forward axis while its speed is at most
 * maxSpeed.
 */
using UnityEngine;

public class SimRocketEngine : MonoBehaviour
{
	public float duration = 10;
	public float force = 2000;
	public float maxSpeed = 419;
	public Rigidbody mainRigid;

	public GameObject flameRender;
	public bool act;

	public AudioSource engineSoundFX;

	public GameObject[] GOsToEnableWhenLaunch;

	Transform t;

	void Start ()
	{
		t = transform;
	}
	void FixedUpdate ()
	{
		if (act && mainRigid != null) {
			if (mainRigid.velocity.magnitude <= maxSpeed) {
				mainRigid.useGravity = false;
				mainRigid.AddForceAtPosition (t.forward * force, t.position);
			}
		}
	}
	void Fire ()
	{
		act = true;

		flameRender.SetActive (true);
		// Invoke finds StopEngine by its name string, so renaming that method stops the shutdown.
		Invoke ("StopEngine", duration);

		if (engineSoundFX) {
			engineSoundFX.Play ();
		}

		foreach (GameObject go in GOsToEnableWhenLaunch) {
			go.gameObject.SetActive (true);
		}
	}
	void StopEngine ()
	{
		act = false;

		flameRender.SetActive (false);

		Destroy (gameObject);
	}
}
