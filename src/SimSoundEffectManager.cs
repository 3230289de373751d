/*
 * Makes a wind sound louder and higher-pitched as the aircraft's forward airspeed rises, updating
 * every frame.
 */
using UnityEngine;

public class SimSoundEffectManager : MonoBehaviour
{	
	public SimAircraft aircraft;	
	public AnimationMixer animationMixer;
	public AudioSource wind;
	
	private float airspeed;
	
	private float wind_vol_factor = 0.01f;
	private float wind_pitch_factor = 0.001f;
	private float wind_pitch_min = 0.75f;
	private float wind_pitch_max = 2.5f;

	void Update()
	{
		if (aircraft)
		{
			airspeed = aircraft.fwdAirspeed;
		}
		
		if (wind)
		{
			// At airspeed 100, pitch is 0.85 and volume 1.0; only pitch is capped, and a missing
			// aircraft keeps the last airspeed.
			float pitch = airspeed*wind_pitch_factor + wind_pitch_min;
			
			wind.volume = airspeed*wind_vol_factor;
			wind.pitch = Mathf.Min(pitch, wind_pitch_max);
		}
	}
}
