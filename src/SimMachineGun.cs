/*
 * Fires projectiles by spawning a copy of the goBullet prefab for each shot. The shot's start
 * velocity comes from the carrier's rigidbody, and the shot is then configured with side, owner,
 * tracer, timer and target-altitude messages. Fire is a coroutine run by messages: FireWithTarget
 * and outside senders broadcast "Fire". The Set* message receivers fill in the state that each
 * shot copies. Awake reads the recoil force from the bullet prefab; that force pushes the carrier
 * and sets the camera-shake strength. Explode stops all further firing.
 */
using UnityEngine;
using System.Collections;

public class SimMachineGun : MonoBehaviour {

	public PhotonPlayer ownerPlayer;
	public int mySide=1;
	public bool bulletOutAtMuzzle=true;
	public Transform myTarget;
	/// <summary>
	/// timer and targetASL are only stored here and passed on to every bullet through the SetTimer
	/// and SetTargetASL messages.
	/// </summary>
	public float timer;
	public float targetASL;
	public SimAircraft simAircraft;
	public Rigidbody aircraftRig;
	public GameObject goBullet;
	public GameObject muzzleFlash;
	public Collider[] collidersToIgnore;
	public bool isObserver;
	public bool isAI;
	public bool isDestroyed;
	public bool testFire = false;
	public ParticleEmitter peShell_emitter;
	public Transform tGunAim;

	Transform t;
	float recoil_factor;
	float cameraVibration = 5f;
	AudioSource audioSrc;
	int tracerIndex;



	void Awake(){
		if(muzzleFlash)
			muzzleFlash.SetActive(false);
		if(peShell_emitter)
			peShell_emitter.emit = false;


		// With simplified graphics the recoil is zero, so no recoil force is applied and
		// cameraVibration keeps its default of 5.
		if(GlobalGraphics.simplifyGraphic == 1){
			recoil_factor = 0;
			return;
		}

		SimBullet spBullet = goBullet.GetComponent<SimBullet>();
		if(spBullet)recoil_factor = spBullet.recoil_Force;
		else {
			SimBulletTank spBullet_Tank = goBullet.GetComponent<SimBulletTank>();
			if(spBullet_Tank)recoil_factor = spBullet_Tank.recoil_Force;
		}
		// For example, a recoil_Force of 300 gives a shake of 3; Fire caps the value it sends at
		// 2000.
		cameraVibration = recoil_factor/100f;
	}

	void Start () {
		// Integer Random.Range returns 0 to 3, so the first tracer comes on the third to sixth
		// shot and every sixth shot after that.
		tracerIndex = Random.Range(0,4);
		audioSrc = GetComponent<AudioSource>();
		if(audioSrc){
			audioSrc.volume = 1;
			audioSrc.dopplerLevel = 0;
			audioSrc.priority = 50;
		}
		t = transform;
		if(tGunAim)
			t.LookAt(tGunAim);

		if(muzzleFlash)
			muzzleFlash.SetActive(false);
	}

	void Explode(){
		// Once this is set, every later Fire call does nothing.
		isDestroyed = true;
		return;
	}

	void SetSide(int _mySide){
		mySide = _mySide;
	}
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	void SetAIMode(){
		isAI=true;
	}
	void SetAIAircraft(){
		isAI=true;
	}
	void SetObserverMode(){
		isObserver = true;
	}
	void SetTarget(Transform target){
		myTarget = target;
	}
	void SetTimer(float _timer){
		timer = _timer;
	}
	void SetTargetASL(float _targetASL){
		targetASL = _targetASL;
	}

	void FireWithTarget(Transform target){
		myTarget=target;
		// The broadcast reaches Fire on this object and on its children.
		BroadcastMessage("Fire");
	}

	IEnumerator Fire(){
		if(!isDestroyed){
			if(audioSrc)audioSrc.Play();
			if(muzzleFlash)muzzleFlash.SetActive(true);
			if(peShell_emitter)peShell_emitter.emit=true;
			GameObject bullet;
			if(bulletOutAtMuzzle && muzzleFlash){
				bullet = Instantiate(goBullet,muzzleFlash.transform.position,t.rotation) as GameObject;
			}
			else{
				bullet = Instantiate(goBullet,t.position,t.rotation) as GameObject;
			}

			// The bullet stays inactive while its velocity and collision ignores are set;
			// SetActive(true) then runs its OnEnable again.
			bullet.SetActive(false);

			Collider bulletCol = bullet.GetComponent<Collider>();
			foreach(Collider myCollider in collidersToIgnore){
				if(myCollider!=null)Physics.IgnoreCollision(bulletCol,myCollider);
			}

			// A SimBullet's speed is the carrier's velocity plus muzzle speed along the barrel; other
			// projectiles (gravity, tank, flak) take the carrier's speed from SetStartSpeed below.
			SimBullet spBullet = bullet.GetComponent<SimBullet>();
			Vector3 bulletV = spBullet ? bullet.transform.forward * spBullet.bulletSpeed : Vector3.zero;
			// Recoil is applied only in the aircraftRig branch, and never for observers.
			if(simAircraft)bullet.GetComponent<Rigidbody>().velocity = simAircraft.myRigid.velocity + bulletV;
			else if(aircraftRig) {
				bullet.GetComponent<Rigidbody>().velocity = aircraftRig.velocity + bulletV;
				if(recoil_factor>0){
					if(!isObserver)aircraftRig.AddForceAtPosition(-t.forward*recoil_factor,t.position);
				}
			}
			else bullet.GetComponent<Rigidbody>().velocity = bulletV;

			bullet.SetActive(true);
			// Subtracting bulletV leaves the carrier's speed. For example, a carrier at (100,0,0)
			// with bulletV (0,0,800) gives 100; with no carrier the result is 0.
			bullet.BroadcastMessage("SetStartSpeed", (bullet.GetComponent<Rigidbody>().velocity - bulletV).magnitude, SendMessageOptions.DontRequireReceiver);

			// Observer copies send neither owner nor side, AI guns send only the side, and player
			// guns also shake the main camera.
			if(isObserver){
			} else {
				if(!isAI){
					if(ownerPlayer!=null)bullet.BroadcastMessage("SetOwnerPlayer",ownerPlayer,SendMessageOptions.DontRequireReceiver);
					Camera.main.BroadcastMessage ("ShakeCamera",Mathf.Min(cameraVibration,2000f),SendMessageOptions.DontRequireReceiver);
					bullet.BroadcastMessage("SetSide",mySide);
				}else{
					bullet.BroadcastMessage("SetSide",mySide);
				}
			}

			tracerIndex++;
			if(tracerIndex>5){
				tracerIndex=0;
				bullet.BroadcastMessage("SetTracer",SendMessageOptions.DontRequireReceiver);
			}

				bullet.BroadcastMessage("SetTimer",timer,SendMessageOptions.DontRequireReceiver);
				bullet.BroadcastMessage("SetTargetASL",targetASL,SendMessageOptions.DontRequireReceiver);

			// The muzzle flash and shell emitter stay on for 0.1 s per shot.
			yield return new WaitForSeconds(0.1f);
			if(muzzleFlash)muzzleFlash.SetActive(false);
			if(peShell_emitter)peShell_emitter.emit=false;
		}
	}

}
