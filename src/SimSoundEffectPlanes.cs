/*
 * Drives an aircraft's engine, exhaust, distance and cockpit wind sounds every frame from engine
 * RPM, throttle percentage and airspeed. All of it is scaled by a listener volume that depends on
 * the canopy and camera layer.
 */
using UnityEngine;

public class SimSoundEffectPlanes : MonoBehaviour
{
    public SimAircraft simAircraft;
    public Rigidbody aircraftRidgid;
    public SimTurbineEngine turbineEngine;

    public AudioSource turbineSound, exhaustSoundNear;
    public AudioSource planeSoundFar1, planeSoundFar2;
    public AudioSource cockpit_wind, cockpit_wind_highspeed, cockpit_turbine;
    public bool isPistonEngine ;

    public float pitchMin = 0.8f;
    public float pitchTravel = 0.5f;
    public float volumeMin = 0.25f;
    public float volumeTravel = 0.5f;

    private float engineMinRPM;
    private float engineIdlePercent;
    private float enginePercent;
    private float aircraftSpd;
    private float listenerVolume = 1f;
    private float aircraftTopSpd = 100f;
	public bool isAI = false;

	private void SetAIAircraft()
	{
		isAI = true;
	}

    void Start()
    {
        if (turbineEngine)
            engineMinRPM = turbineEngine.engineMinRPM;
        if (simAircraft)
        {
            aircraftRidgid = simAircraft.myRigid;
            aircraftTopSpd = simAircraft.topSpeed_ms;
        }
    }

    void Update()
    {
        aircraftSpd = aircraftRidgid.velocity.magnitude;

        if (turbineEngine)
        {
            // At minimum RPM the ratio is 1. It is lower while spooling up, which quiets and
            // lowers the turbine.
            engineIdlePercent = turbineEngine.engineRPM / engineMinRPM;
            enginePercent = turbineEngine.enginePercent;
        }
        else
        {
            // Without an engine, the sounds act as if at full throttle with a fixed 0.3 RPM ratio.
            enginePercent = 1f;
            engineIdlePercent = 0.3f;
        }

        if (GlobalInput.isCanopyOpen)
            listenerVolume = 1f;
        else if (Camera.main.gameObject.layer == 10) //inside duct
        {
            if(isAI)
                listenerVolume = GlobalInput.soundInsideDuct * 3f;
            else
                listenerVolume = GlobalInput.soundInsideDuct;
        }
        else
            listenerVolume = 1f;

        if (isPistonEngine)
            turbineSound.pitch = pitchMin + enginePercent * pitchTravel;
        else
            turbineSound.pitch = pitchMin * engineIdlePercent + enginePercent * pitchTravel;
        turbineSound.volume = listenerVolume * engineIdlePercent;
        //exhaust
        if(exhaustSoundNear) 
            exhaustSoundNear.volume = (volumeMin * engineIdlePercent + enginePercent * volumeTravel) * listenerVolume;

        //plane far 1 
        if(planeSoundFar1) 
            planeSoundFar1.volume = ((aircraftSpd-25f)/25f) * listenerVolume;

        //plane far 2 
        if(planeSoundFar2) 
            planeSoundFar2.volume = planeSoundFar1.volume;
        
        //cockpit turbine
        if(cockpit_turbine) 
            cockpit_turbine.pitch = turbineSound.pitch;
     
        //cockpit wind
        if(cockpit_wind) 
            cockpit_wind.volume = aircraftSpd/100f ;

        //cockpit wind high spd
        if(cockpit_wind_highspeed) 
        {
            // If no SimAircraft is set, top speed stays at 100 m/s.
            cockpit_wind_highspeed.volume = aircraftSpd/aircraftTopSpd ;
            // The pitch stays at 1 until the volume passes 2/3 of top speed, so a volume of 0.8
            // gives 1.2.
            cockpit_wind_highspeed.pitch = Mathf.Max(1f, 1.5f*cockpit_wind_highspeed.volume);
        }
    }
}
