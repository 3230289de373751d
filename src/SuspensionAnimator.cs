/*
 * Drives one landing wheel from its WheelCollider. After a 5 second delay, Update measures
 * suspension compression while the wheel is grounded. For a local aircraft, it also pushes loads
 * into the rigidbody, destroys the wheel when a load is too high, and sets the wheel sound.
 * Update2 then spins the wheel model from the collider's rpm. Destroying the wheel sends
 * LandingGearFailed to the aircraft.
 */
using UnityEngine;
/// <summary>
/// AudioSource provided sound as well. 
/// </summary>
public class SuspensionAnimator : MonoBehaviour
{	
	public float suspensionOutput;	
	public SimAircraft aircraft;	
	public WheelCollider wc;
	public Transform wheelRenderer;
	
	WheelHit wheelhit;
	Vector3 orgLocalPos;	

	bool isTouchDown;
	public bool isRemote;
	
	public AudioSource wheelSoundEffect;	
	
	private Transform t;	
	public Rigidbody rig;
	private float speed;
	private bool act;
	private Quaternion quat;
	private Vector3 position;
	
	public float spinDirection = -1f;
	public bool spinAround_right = true;
	private float roadShockFactor = 50f;
	private float maxWheelLoad = 45000f;
	
	void Start ()
	{
		wc.wheelDampingRate = 0.01f;
		gameObject.layer = 25;
		if(aircraft)
			rig = aircraft.myRigid;
		orgLocalPos = wheelRenderer.localPosition;
		t = transform;	
		
		//Because of remote server has so many data problems... need to delay to make sure aircraft got all data ready first"!
		Invoke("LateStart", 5f);
		
		if(wheelSoundEffect)
		{
			// this is an important notification in order for client network code to match its sound playing settings!
			wheelSoundEffect.volume = 0;
			wheelSoundEffect.priority = 100;
		}
		
		// double suspension's damper!		
		JointSpring js = wc.suspensionSpring;
		js.damper *= 2.0f;
		wc.suspensionSpring = js;
	}
	
	void LateStart()
	{
		// Condition for update() executable
		act = true;
	}
	
	void SetRemoteMode()
	{
		isRemote = true;						
	}
	
	void DestroyWheel()
	{
		if(transform.parent)
			Destroy(transform.parent.gameObject);
		else
			Destroy(gameObject);
	}
	
	void Update ()
	{
		if(!act)
			return;
		
		if(wc.GetGroundHit(out wheelhit))
		{
			// Compression is 1 minus the gap between the wheel's bottom and the hit point, divided
			// by suspensionDistance; a gap of 0.1 with a distance of 0.5 gives 0.8.
			suspensionOutput = 1f - ((t.position.y - wc.radius - wheelhit.point.y)/wc.suspensionDistance);			
			
			if(!isRemote)
			{
				float load = 0;             
				// Paved ground brakes against the velocity and adds a random load of up to
				// 5×speed×50, other ground up to 12×speed×50, and crater ground always goes over
				// maxWheelLoad; speed is the value Update2 set on the previous frame.
				if( wheelhit.collider.tag == "PavedSurface")
				{
     				if(rig)
	     			{
						rig.AddForce(-rig.velocity * 10f);
						load = Random.Range(0f, 5f) * speed * roadShockFactor;					
					}
				}
				else if(wheelhit.collider.tag == "CraterSurface")
				{
     				load = maxWheelLoad + 1000f;	     				
				}
				else if(rig != null)
				{	
					load = Random.Range(0f, 12f) * speed * roadShockFactor;					
				}		
				
				
				// Above 45000 the wheel is turned 25 degrees and destroyed half a second later; at
				// speed 80 on rough ground, a roll of 11.25 or more reaches 45000.
				if(load > maxWheelLoad)
				{
					wc.steerAngle = 25;
					Invoke("DestroyWheel", 0.5f);
				}
				
				if(rig)
					rig.AddForceAtPosition(load * Vector3.up, t.position);
				
				///////////SOUND EFFECT//////////////////
				if(wheelSoundEffect)
					wheelSoundEffect.volume = aircraft.fwdGndspeed * 0.025f;
				
				// The touchdown sound plays once per landing, because isTouchDown is reset only
				// when the wheel leaves the ground.
				if(!isTouchDown && GetComponent<AudioSource>() != null)
				{
					isTouchDown = true;
					GetComponent<AudioSource>().Play();
				}
				//*************************************//
			}
		}	
		else
		{	
			// Off the ground the compression reads 0 and the wheel model returns to its starting
			// local position.
			suspensionOutput = 0;
			
			if(wheelSoundEffect)
				wheelSoundEffect.volume = Mathf.Lerp(wheelSoundEffect.volume, 0, Time.time * 0.0001f);
			
			
			if(wheelRenderer)
				wheelRenderer.localPosition = orgLocalPos;		
			
			isTouchDown = false;
		}
		//*************************************//
		// Update2 in oldversion...
		Update2();
	}
	
	void Update2()
	{
		if(wheelRenderer == null)
			return;
		
		if(rig)
			speed = rig.velocity.magnitude;
		
		if(spinAround_right)
		{
			// The model turns by rpm/360 per frame around its local right or up axis, and
			// spinDirection sets the direction.
			wheelRenderer.RotateAroundLocal(Vector3.right, spinDirection * wc.rpm / 360);
		}
		else
		{
			wheelRenderer.RotateAroundLocal(Vector3.up, spinDirection * wc.rpm / 360);
		}
	}
	
	void OnDestroy()
	{					
		// turn off LandingGear when any wheel are destroyed!
		if(aircraft)
			aircraft.BroadcastMessage("LandingGearFailed", SendMessageOptions.DontRequireReceiver);
	}
}
