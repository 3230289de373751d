/*
 * Flies a guided missile after a Fire message. Fire frees it from its mounting joints, waits,
 * rolls a malfunction chance and lights the motor. Each physics step then thrusts up to maxSpeed
 * and, after trackDelay, steers toward a target while it stays in the seeker's view. After
 * engineTime the missile is removed. Target messages are filtered by guide mode, and the first
 * armed trigger contact applies randomized damage and an explosion.
 */
using UnityEngine;
using System.Collections;

public class SimHeatSeekMissile : MonoBehaviour {
	public enum GuideMethod{
		ActiveRadar,
		SemiActiveRadar,
		HeatSeek,
	};
	public GuideMethod guideMode = GuideMethod.HeatSeek;

	public PhotonPlayer ownerPlayer;
	public float EngineStartDelay = 0;
	/// <summary>
	/// Fire waits on this field, while FixedUpdate's thrust gate uses EngineStartDelay; the two are
	/// separate values.
	/// </summary>
	public float engineStartDelay = 0;
	public float rocketMotorForce = 10000;
	public float mySide = 1;
	public float maxSpeed = 680;
	public float damage = 1000;
	public float engineTime = 22;
	public float trackDelay = 1.0f;
	public float maxPitchFOV = 25;
	public float maxYawFOV = 25;
	/// <summary>
	/// A value of -1 snaps the nose onto the target; any other value is the per-second lerp rate
	/// used for turning.
	/// </summary>
	public float manuFactor = -1;
	
	public GameObject Explosion_prefab;
	
	
	public Collider[] collidersToIgnore;
	public GameObject trailRender;
	
	public Transform myTarget;
	public Transform tLooker;
	
	public bool damagePlayerOnly;
	
	private float time;
	private bool isArmed;
	private bool rockEngineOn;
	
	private float dropTime;
	private bool notIgnite;
	private bool notLock;
	private bool isExploded;
	
	private Transform t;
	
	private float targetPitchAngle;
	private float targetYawAngle;
	private float temp;
	

	void Start() {
		t = transform;

		trailRender.SetActive(false);
		if( collidersToIgnore != null ){
			foreach( Collider c in collidersToIgnore ){ 
				Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), c);
			}
		}
	}

	void FixedUpdate () {
		if (rockEngineOn){
			// The clock runs from ignition, since dropTime is set at the end of Fire.
			time = Time.time - dropTime;
			
			// isArmed is set only here, so a missile that never tracks can't detonate on contact.
			if( time > trackDelay && myTarget != null && !notLock ){
				isArmed=true;
				TrackTarget();
			}
			
			if(time > EngineStartDelay){
				if( GetComponent<Rigidbody>().velocity.magnitude <= maxSpeed ){
					GetComponent<Rigidbody>().AddForce ( t.forward * rocketMotorForce );
				}
				else{
					BroadcastMessage("FadeSmokeParticle", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if(time > engineTime) {
				BroadcastMessage("FadeSmokeParticle", SendMessageOptions.DontRequireReceiver);
				Destroy (gameObject, 1);
			}
		}
		
	}

	void OnTriggerEnter( Collider other ){
		// Contacts in the first second, or before arming, pass through with no effect.
		if(time > 1 && isArmed){
			if( other.gameObject.layer == 16 || other.gameObject.layer == 17 ||
			   other.gameObject.layer == 5 || other.tag == "aimSpotUSA" ||
			   other.tag == "aimSpotNVA" ) return;
			

			if(isExploded) return;
			isExploded = true;
			
			if( notIgnite ){
				rockEngineOn = false;
			}
			else{
				if(ownerPlayer != null){
					other.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
					other.BroadcastMessage("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
				}

				if(damagePlayerOnly){
					// Damage varies from 0.5 to 1.2 times its base: the default 1000 gives 500 to
					// 1200.
					other.SendMessageUpwards( "DamagePlayerOnly", new Vector2(damage*Random.Range(0.5f, 1.2f), mySide), SendMessageOptions.DontRequireReceiver);
				}
				else{
					other.SendMessageUpwards( "Damage", new Vector2(damage*Random.Range(0.5f, 1.2f), mySide), SendMessageOptions.DontRequireReceiver);
				}
				
				BroadcastMessage("FadeSmokeParticle", SendMessageOptions.DontRequireReceiver);
				Destroy (gameObject, 1);
				Instantiate(Explosion_prefab, transform.position, Quaternion.identity);
			}
		}
	}

	void SetObserverMode(){
		mySide = -1;
	}
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	
	
	IEnumerator Fire () {
		Destroy(gameObject.GetComponent<FixedJoint>());
		Destroy(gameObject.GetComponent<HingeJoint>());
		
		yield return new WaitForSeconds(engineStartDelay);
		  
		float rnd = Random.Range(0.0f, 100.0f);
		
		// A roll of 0..100 at or below this percentage leaves the missile unguided in every guide
		// mode.
		if( rnd <= Global.SemiActiveRadarMissileMalRatio){
			notLock = true;
		}
		
		if(GetComponent<AudioSource>()){
			GetComponent<AudioSource>().Play();
		}
		
		dropTime = Time.time;
		trailRender.SetActive(true);
		rockEngineOn = true;
	}
	
	void TrackTarget(){
		// Redirecting the velocity along the nose keeps its speed but drops sideways drift before
		// turning.
		GetComponent<Rigidbody>().velocity = t.forward * GetComponent<Rigidbody>().velocity.magnitude;

		tLooker.LookAt(myTarget);
		
		// Angles wrap to signed degrees, e.g. 350 becomes -10; with a 25-degree field of view each
		// must stay within 12.5.
		temp = tLooker.localEulerAngles.x;
		if(temp>180){temp-=360;}
		targetPitchAngle = temp;
		
		temp = tLooker.localEulerAngles.y;
		if(temp>180){temp-=360;}
		targetYawAngle = temp;

		if(Mathf.Abs(targetPitchAngle)<=maxPitchFOV/2 && Mathf.Abs(targetYawAngle)<=maxYawFOV/2){
			if(manuFactor == -1)
				t.LookAt(myTarget);
			else{
				// Each step covers deltaTime * manuFactor of the gap: 0.02 s at 5 moves 10% of the
				// way.
				float angleX = Mathf.LerpAngle(t.eulerAngles.x,tLooker.eulerAngles.x, Time.deltaTime*manuFactor);
				float angleY = Mathf.LerpAngle(t.eulerAngles.y,tLooker.eulerAngles.y,Time.deltaTime*manuFactor);
				float angleZ = Mathf.LerpAngle(t.eulerAngles.z,tLooker.eulerAngles.z,Time.deltaTime*manuFactor);

				t.eulerAngles = new Vector3(angleX,angleY,angleZ);
			}
		}
		else{
			// The target is dropped. Heat-seek and active modes accept no new target once the
			// motor is on, but semi-active ones can be reassigned.
			myTarget = null;
		}
	}

	void SetHeatSeekTarget(Transform target){
		if( guideMode == GuideMethod.HeatSeek && !rockEngineOn ){
			myTarget = target;
		}
	}
	void SetSemiActiveTarget(Transform target){
		if(guideMode == GuideMethod.SemiActiveRadar){
			myTarget = target;
		}
	}
	
	void SetActiveTarget(Transform target){
		if( guideMode == GuideMethod.ActiveRadar && !rockEngineOn ){
			myTarget = target;
		}
	}
	
	void ClearHeatSeekTarget(){
		if(guideMode == GuideMethod.HeatSeek && !rockEngineOn ){
			myTarget = null;
		}
	}
	void ClearSemiActiveTarget(){
		if(guideMode == GuideMethod.SemiActiveRadar){
			myTarget = null;
		}
	}
}
