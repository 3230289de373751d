/*
 * Sets the exhaust contrail's emission from altitude, and from engine output or airspeed, so the
 * trail thickens as the aircraft climbs. When GlobalGraphics.simplifyGraphic is 0, SlowUpdate runs
 * five seconds after Start and then every two seconds. It writes the emission into the particle
 * emitter, caps it at 100 and switches it off below 20.
 */
using UnityEngine;

public class ContrailControl : MonoBehaviour
{
	public SimTurbineEngine turbineEngine;
	public SimAircraft aircraft;
	public EllipsoidParticleEmitter particleEmitter;
	public Rigidbody rigAircraft;
	public bool isPropEngine;
	public float altitude;
	public float speed;
	private Transform tSeaLevel;
	
	void Awake()
	{
		// Zeroing emission and energy hides the trail until the first SlowUpdate; when SlowUpdate
		// is never scheduled, these zeros remain.
		particleEmitter.maxEnergy = 0.0f;
		particleEmitter.minEmission = 0.0f;
		particleEmitter.minEnergy = 0.0f;
	}
	
	// Use this for initialization
	void Start () {
		if (GlobalGraphics.simplifyGraphic == 0)
		{
			InvokeRepeating("SlowUpdate", 5.0f, 2.0f);
		}
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}
	
	void SlowUpdate()
	{
		if ((turbineEngine != null) && (aircraft != null))
		{
			if (turbineEngine.engineFAILED == true)
			{
				particleEmitter.maxEmission = 0.0f;
			}
			else
			{
				altitude = aircraft.altitude;
				if (isPropEngine == true)
				{
					particleEmitter.maxEmission = 50.0f * (altitude / 10000f);
				}
				else
				{
					particleEmitter.maxEmission = turbineEngine.enginePercent * (altitude / 10000f) * 50.0f;
				}
			}
		}
		else if ((bool)rigAircraft)
		{
			// Altitude here is height above the object tagged SeaLevel that Start looked up.
			altitude = rigAircraft.position.y - tSeaLevel.position.y;
			speed = rigAircraft.velocity.magnitude;
			// Speed counts fully from 50 upward. For example, at 25 speed and 8000 altitude: 0.5 *
			// 0.8 * 50 = 20, which sits right at the cut-off and is kept.
			particleEmitter.maxEmission = Mathf.Min(speed / 50.0f, 1.0f) * (altitude / 10000f) * 50.0f;
		}
		
		
		if (particleEmitter.maxEmission > 100.0f)
		{
			particleEmitter.maxEmission = 100.0f;
		}
		// Weak trails are removed outright. For example, a turbine at enginePercent 1 and altitude
		// 3000 gives 15, which drops to 0; at 6000 it gives 30 and stays.
		if (particleEmitter.maxEmission < 20.0f)
		{
			particleEmitter.maxEmission = 0.0f;
		}
		// Energy follows emission, and the minimums are half of it, so a value of 30 yields min
		// emission and min energy of 15.
		particleEmitter.maxEnergy = particleEmitter.maxEmission;
		particleEmitter.minEmission = particleEmitter.maxEmission / 2.0f;
		particleEmitter.minEnergy = particleEmitter.minEmission;
	}
}
