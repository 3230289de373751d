/*
 * When graphics are not simplified, sets an engine smoke emitter's rate every two seconds from
 * turbine power and RPM, or from rigidbody speed without a turbine, and stops emission while the
 * afterburner object is active.
 */
using UnityEngine;

public class EngineSmokeTrailController : MonoBehaviour {
	public Rigidbody obsRig;
	public SimTurbineEngine turbineEngine;
	public ParticleEmitter particle_Emitter;
	public GameObject afterBurner;
	public float eMission;
	public float localVelocity = -10.0f;
	public float min_smokeDensity = 10.0f;
	public float smokeDensityFactor = 1.0f;
	
	void  Start (){
		if(GlobalGraphics.simplifyGraphic==0)
			InvokeRepeating("SlowUpdate", 5f, 2f);
	}

	void  SlowUpdate (){

		if(particle_Emitter==null) return;
		if(afterBurner) particle_Emitter.emit = !afterBurner.activeSelf;
		if(turbineEngine){
			// For example, enginePercent 0.5 at minimum RPM with min_smokeDensity 10 gives 50 + 10
			// = 60.
			eMission = 100f* turbineEngine.enginePercent + min_smokeDensity * turbineEngine.engineRPM / turbineEngine.engineMinRPM;
		}
		else{
		    // This works out to the speed itself, capped at 100.
		    eMission = Mathf.Min(100.0f*(obsRig.velocity.magnitude/100.0f),100.0f);
		}
		particle_Emitter.localVelocity = new Vector3(0,0,localVelocity);
		particle_Emitter.minEmission = eMission * smokeDensityFactor;
		// Equal min and max emission fix the rate.
		particle_Emitter.maxEmission = particle_Emitter.minEmission;
	}

}
