/*
 * Simulates a helicopter main and tail rotor. Update derives rotor RPM from engine RPM and forward
 * airspeed, capped at maxRotorRPM, and drives the rotor animation, the spin or static renderers
 * and the sounds. It also stores vLocal, alpha and rotor_Velocity, which FixedUpdate then uses.
 * FixedUpdate applies rotor lift at the rotor position, eases the aircraft toward level, and adds
 * cyclic and tail-rotor torque. SimSoundEffectHeli reads RotorRPM, liftForce, gearRatio and
 * liftFactor from here.
 */
using UnityEngine;

public class SimHeliRotor : MonoBehaviour
{	
	public Animation rotorsAnimation;
	public AnimationClip rotorsAnimationClip;
	public Renderer[] rotorSpinRender;
	public Renderer[] rotorStaticRender;
	
	public float rotorMaxRenderStaticRPM = 100.0f; 
	public float rotorAnimationFactor = 0.75f;
	public float rotorSoundPitchFactor = 0.0025f;
	public float rotorSoundVolumeFactor = 0.0025f;
	public float bladeSoundPitchFactor = 0.00001f;
	public float bladeSoundVolumeFactor = 0.00001f;
	
	public float gearRatio = 0.1f;
	public float liftFactor = 1.0f;
	public float stablizeConst = 0.1f;
	public float max_Rotor_Force = 40000.0f;
	public float max_tail_Rotor_Force = 200000.0f;
	public float forward_Rotor_Torque_Multiplier = 4.0f;
	public float sideways_Rotor_Torque_Multiplier = 1.0f;
	public float TailRotorFailedFactor = 10.0f;
	
	public SimAtmosphere atmosphere;
	public SimAircraftControl aircraftControl;
	public SimAircraft aircraft;
	public SimTurbineEngine heliEngine;
	
	public AudioSource rotorSoundEffect;
    public AudioSource bladeSoundEffect;	
	
	public bool isRotorFailed;
	
	public float EngineRPM;
	public float RotorRPM;
		
	public float liftForce;
	
	public float rotor_Velocity;
	public float tail_Rotor_Velocity;
	
	private float maxRotorRPM;
	private Transform t;	
	private Transform t_aircraft; 	
	private Rigidbody aircraftRig; 
	private Vector3 vLocal;
	/// <summary>
	/// Holds the descent angle divided by maxAlpha, clamped to 0..1.
	/// </summary>
	private float alpha = 0;
	private float maxAlpha = 30.0f;

	// Use this for initialization
	void Start () 
	{
		aircraftRig = aircraft.myRigid;
		t = transform;
		t_aircraft = aircraft.myRigid.transform;

		// For example, an engineMaxRPM of 6000 with a gearRatio of 0.1 gives a maxRotorRPM of 600.
		maxRotorRPM = heliEngine.engineMaxRPM * gearRatio;
		rotorsAnimation.GetComponent<Animation>()[rotorsAnimationClip.name].blendMode = AnimationBlendMode.Blend;
		rotorsAnimation.GetComponent<Animation>().Blend(rotorsAnimationClip.name);
	}
	
	// Update is called once per frame
	void Update ()
	{
		vLocal = base.transform.InverseTransformDirection(aircraftRig.velocity);
		// Descending at 5 while moving 5 horizontally gives atan2(5,5) = 45°, and 45/30 = 1.5,
		// clamped to 1; any climb gives a negative value, clamped to 0.
		alpha = Mathf.Atan2(-vLocal.y, new Vector2(vLocal.z, vLocal.x).magnitude) * Mathf.Rad2Deg/ maxAlpha;
			if (alpha<0)alpha = 0;
			if (alpha>1)alpha=1;

		//calc rotors rpm
		EngineRPM = heliEngine.engineRPM;
		// Forward airspeed adds RPM. For example, 5000 engine RPM gives 500, plus airspeed 20 × 10
		// = 200, for 700, which is capped at 600.
		RotorRPM = EngineRPM * gearRatio + aircraft.fwdAirspeed*10f;//wind resistance
		if (RotorRPM > maxRotorRPM)
		{
			RotorRPM = maxRotorRPM;
		}
		
		// With the defaults this is 40000/200000 = 0.2, so tail_Rotor_Velocity is 0.2 minus the
		// rudder input.
		float full_tail_Force = (max_Rotor_Force * 1f/ max_tail_Rotor_Force);
		// At full throttle and capped RPM this is 1, giving the full max_Rotor_Force upward.
		rotor_Velocity =(aircraftControl.inputThrottle  * RotorRPM / maxRotorRPM);

		tail_Rotor_Velocity = (full_tail_Force - aircraftControl.inputRud);
		
		//rotors effect
		if (RotorRPM > rotorMaxRenderStaticRPM) 
		{
			foreach (Renderer r in rotorSpinRender)
			{
				r.enabled =true;	
			}
			
			foreach (Renderer r in rotorStaticRender)
			{
				r.enabled =false;	
			}
		} 
		else 
		{
			foreach (Renderer r in rotorSpinRender)
			{
				r.enabled =false;	
			}
			
			foreach (Renderer r in rotorStaticRender)
			{
				r.enabled =true;	
			}
		}
		rotorsAnimation[rotorsAnimationClip.name].speed = RotorRPM * rotorAnimationFactor;
		
		if (rotorSoundEffect)
		{
			rotorSoundEffect.pitch = RotorRPM * rotorSoundPitchFactor;	
		}
		if (rotorSoundEffect)
		{
			rotorSoundEffect.volume = RotorRPM * rotorSoundVolumeFactor;
		}
		
		//calc lift
		liftForce = (EngineRPM) * liftFactor * aircraftControl.inputThrottle * atmosphere.density;
		if (bladeSoundEffect)
		{
			bladeSoundEffect.pitch =  liftForce * bladeSoundPitchFactor + (EngineRPM)*0.0001f;			
		}
		if (bladeSoundEffect)
		{
			bladeSoundEffect.volume =  liftForce * bladeSoundVolumeFactor + (EngineRPM)*0.0001f;	
		}
	}
	
	void FixedUpdate ()
	{
		Vector3 relTorque = Vector3.zero;
		// X comes from the elevator, z from the negated aileron, and y is a constant 1. All three
		// are multiplied by max_Rotor_Force to form a relative torque.
		Vector3 relForce = new Vector3((aircraftControl.inputEle * forward_Rotor_Torque_Multiplier), 1f,( -aircraftControl.inputAil * sideways_Rotor_Torque_Multiplier));
		relTorque += relForce * max_Rotor_Force ;
		
		// The lift is applied at the rotor position, so an offset from the centre of mass also
		// produces torque. The second term adds lift in a descent: with alpha 1 and 10 horizontal
		// speed, it adds 40000 on top of rotor_Velocity × 40000.
		aircraftRig.AddForceAtPosition((t_aircraft.up * max_Rotor_Force * rotor_Velocity) + (t_aircraft.up * max_Rotor_Force * alpha * new Vector2(vLocal.x,vLocal.z).magnitude * 0.1f), t.position);
		
		// The rotation is written directly, blending from the rotor's rotation toward a yaw-only
		// orientation. The rate scales with stablizeConst and GlobalInput.heliStabConstant.
		t_aircraft.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, transform.rotation.eulerAngles.y,0),  Time.deltaTime * stablizeConst * GlobalInput.heliStabConstant  *0.3f);
		
		// With the defaults, relTorque.y becomes 40000 - 200000 × (0.2 - rudder), which is 200000
		// × rudder, so zero rudder means no yaw torque. After RotorFailed, the constant 40000
		// remains unopposed.
		if (!isRotorFailed)
		{
			relTorque-=  Vector3.up * max_tail_Rotor_Force * tail_Rotor_Velocity;// this value should be in negative direction
		}
		aircraftRig.AddRelativeTorque(relTorque);
		
	}
	
	void RotorFailed()
	{
		isRotorFailed = true;
	}
}
