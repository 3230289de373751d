using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FloatingOrigin : MonoBehaviour{
	
	public static bool isActive = true;
	public CameraManager camMan;
	private float threshold;
	public float physicsThreshold;
	private bool isWarninged=false;
	
	private Transform t;

    //The Velocity to sleep at for new Rigidbodies
	public float defaultSleepVelocity = 0.14f;
	//The Angular Velocity to sleep at for new Rigidbodies
	public float defaultAngularVelocity = 0.14f;	
	private Vector3 cameraPosition;
	
	private Object[] audioSources;
	private Object[] objects;
	private Object[] particles;
	private Object[] particleSystems;
	
	/// <summary>
	/// Initialization
	/// </summary>
	void Awake(){

		// Outside the OSX editor this always forces the shift on, so turning it off only holds
		// there.
		if(Application.platform != RuntimePlatform.OSXEditor){
			isActive = true;
		}
		if(!isActive){
			if(!isWarninged){
				Debug.LogWarning("Floating point disabled");
			}
			isWarninged = true;
		}
		else{
	        InvokeRepeating("SlowUpdate", 0.0f, 0.2f);
		}

	}
	
	void Start (){
		t = transform;
	}
	
	
	void SlowUpdate(){
		if(!isActive) return; 
		// Camera index 0 shifts at 500 units and every other index at 1000.
		if(camMan.index==0) threshold = 500.0f;
		else threshold = 1000.0f;
        CheckToMove();
	}
	
	void CheckToMove(){
		cameraPosition = t.position;
		if(cameraPosition.magnitude > threshold){
			particles = FindObjectsOfType (typeof(ParticleEmitter));
			//Get all the gameObjects
			objects = FindObjectsOfType (typeof(Transform));
			audioSources = FindObjectsOfType (typeof(AudioSource));
			particleSystems = FindObjectsOfType<ParticleSystem>();
			MoveEverything ();
		}		
		
	}
	
	void MoveEverything(){
		foreach(AudioSource a in audioSources){
			a.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}
		//Move every game object back by the new origin thats stored at -transform.position
		foreach (Transform t2 in objects) {
			// Only root transforms are shifted, because children follow their parents. Layer 5 and
			// the CloudManager-tagged object stay put.
			if(t2.parent == null){
				if(t2.gameObject.layer!=5 && t2.gameObject.tag!="CloudManager")
					t2.position -= cameraPosition;
			}
		}
		//Let's do particle emitters
		foreach (ParticleEmitter pEmitter in particles) {
			// The emitter's prior state is restored after its particles are rewritten.
			bool wasEmitting = pEmitter.emit;
			//turn off all emitters so theye don't keep emitting particles
			pEmitter.emit = false;
			Particle[] ps = pEmitter.particles;
			//update every particle's position manually
			for(int i = 0; i < ps.Length; i++){
				ps[i].position -= cameraPosition;
			}
			pEmitter.particles = ps;
			pEmitter.emit = wasEmitting;
		}
		
		foreach (ParticleSystem pSystem in particleSystems){
			ParticleSystem.Particle[] ps = new ParticleSystem.Particle[pSystem.particleCount];
			// Only the count actually copied is shifted and written back.
			int numberOfParticles = pSystem.GetParticles(ps);
			for(int i = 0; i< numberOfParticles; i++){
				ps[i].position -= cameraPosition;
			}
			pSystem.SetParticles(ps, numberOfParticles);
		}
		
		
	}
}
