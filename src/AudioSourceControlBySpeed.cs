/*
 * Sets the engine sound's volume from the platform rigidbody's speed and its pitch from speed plus
 * acceleration each frame. The same pitch goes to the idle engine source, and speed is pushed into
 * the propeller animation. Start also spawns a contrail child when simplifyGraphic is 0.
 */
using UnityEngine;

public class AudioSourceControlBySpeed : MonoBehaviour {
	
	public Rigidbody rig_platform;
	public AudioSource idleEngineSound;
	private AudioSource localAudio;
	
	//speed
	private float speed; //current speed
	private float prevSpeed; //previous speed
	private float maxVolumeSpeedFactor = 100; //max speed(factor) to change volume.
	
	private float prevAlt;
	
	private float deltaSpeed;
	private float deltaEnergy;
	private float deltaAlt;
	
	private float vol;
	private float pitch;
	
	public AnimationControl propAnimationControl;
	private float propAnimationSpdNormal;
	
	void Awake ()
	{	
		localAudio = GetComponent<AudioSource>();
		localAudio.volume = 0;
	}
	
	// Use this for initialization
	void Start () {
		if(propAnimationControl)
		{
			propAnimationSpdNormal = propAnimationControl.speed;
		}
		
		idleEngineSound.volume = 1;
		
		if(GlobalGraphics.simplifyGraphic==0)
		{
			var obj = Instantiate(Resources.Load("MainPrefabs/Particles/contrail_prefab")) as GameObject;
			obj.transform.SetParent(transform);
			obj.transform.localPosition = Vector3.zero;
			obj.GetComponent<ContrailControl>().rigAircraft = rig_platform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// When the idle source is silent, this source is muted too, and the frame is skipped, so
		// prevSpeed and pitch stay frozen.
		if(idleEngineSound.volume==0)
		{
			localAudio.volume = 0;
			return;
		}
		
		speed = rig_platform.velocity.magnitude;
		deltaSpeed = speed - prevSpeed;
		prevSpeed = speed;

		
		// This combines acceleration, times ten, with speed. For example, moving at 50 and gaining
		// 0.1 in a 0.02 s frame gives 0.1/0.02*10+50 = 100.
		deltaEnergy = deltaSpeed/Time.deltaTime*10 + speed;
		
		
		//change volume
		vol = Mathf.Min(speed/maxVolumeSpeedFactor, 1);
		//change pitch
		pitch = Mathf.Lerp(pitch, Mathf.Clamp(0.8f + deltaEnergy*0.005f, 0.9f, 1.5f), Time.deltaTime);
		
		// Volume reaches full at speed 100. The pitch target 0.8+energy*0.005 is clamped to
		// 0.9–1.5, so energy 100 gives 1.3, and pitch eases toward it by deltaTime each frame.
		localAudio.volume = vol;
		localAudio.pitch = pitch;
		idleEngineSound.pitch = pitch;
		
		
		//prop animation speed
		if(propAnimationControl)
		{
			// This sets the base speed that AnimationControl adds to in its own Update.
			propAnimationControl.speed = propAnimationSpdNormal + speed;
		}
		
	}
}
