/*
 * Plays a looping siren whose volume and pitch rise with vehicle speed and fade in after the siren
 * is switched on. While the siren is off, the audio keeps playing but is muted.
 */
using UnityEngine;

public class AirSirenController : MonoBehaviour
{
	public AudioSource sirenAudio;
	public Rigidbody rigVehicle;
	
	public float volumeFactor = 0.01f;
	
	float rampup_vol = 0.0f;
	
	bool siren_on = false;
	
	void Start()
	{
		sirenAudio.loop = true;
	}
	
	
	void OnEnable() 
	{
		sirenAudio.Play();
		rampup_vol = 0.0f;
	}
	
	void OnDisable() {
		sirenAudio.Stop();
	}
	
	void ActivateSiren( bool act ) {
		siren_on = act;
	}
	
	void Update()
	{
		if( !siren_on ) {
			sirenAudio.mute = true;
		} else {
			sirenAudio.mute = false;
			
			// The ramp eases toward 1 and is reset only in OnEnable, so switching the siren off
			// and on again does not restart the fade.
			rampup_vol = Mathf.Lerp( rampup_vol, 1.0f, Time.deltaTime * 2.0f );
			
			sirenAudio.volume = ( rigVehicle.velocity.magnitude * 0.015f ) * rampup_vol;
			
			sirenAudio.pitch = Mathf.Min( ( rigVehicle.velocity.magnitude * volumeFactor ) * rampup_vol, 1.25f );
		}
	}
}
