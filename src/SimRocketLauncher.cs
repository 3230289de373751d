/*
 * Launches one rocket per reload cycle and hands it the carrier's velocity, its side, its owner
 * and an optional target. FireWithTarget records the target and broadcasts Fire. Fire acts only
 * when FixedUpdate has counted the reload back to ready, and it then clears reLoaded.
 */
using UnityEngine;

public class SimRocketLauncher : MonoBehaviour {

	public PhotonPlayer ownerPlayer;
	public GameObject ownerGO;
	public SimAircraft simAircraft;
	public Rigidbody aircraftRig;
	public GameObject goRocket;
	public GameObject muzzleFlash;
	public Collider[] collidersToIgnore;
	public float mySide = 1;
	public float reLoadTime = 100;
	public float launchForce = 75000f;

	Transform t;
	float reLoadCounter=0;
	bool reLoaded = true;
	Transform myTarget;

	void Start () {
		t = transform;
		if(muzzleFlash)muzzleFlash.SetActive(false);
	}

	/// <summary>
	/// The counter runs only while unloaded, so readiness returns on the step past reLoadTime after a shot, e.g.
	/// the 101st step with the default.
	/// </summary>
	void FixedUpdate () {
		if(reLoaded) return;
		reLoadCounter++;
		if(reLoadCounter>reLoadTime){
			reLoaded=true;
			reLoadCounter=0;
		}
	}

	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer= _ownerPlayer;
	}

	public void FireWithTarget(Transform target){
		if(target!=null){
			if(target.tag=="aimSpotUSA"||target.tag=="aimSpotNVA"){
				// Aim-spot objects are replaced by their parent, so the rocket receives the
				// vehicle itself.
				myTarget = target.parent;
			} else {
				myTarget = target;
			}
		}
		// A null target leaves any earlier myTarget in place for this shot.
		BroadcastMessage("Fire");
	}

	void Fire () {
		if(reLoaded){
			reLoaded=false;
			if(GetComponent<AudioSource>())GetComponent<AudioSource>().Play();
			if(muzzleFlash)muzzleFlash.SetActive(true);

			GameObject rocket = Instantiate(goRocket,t.position,t.rotation) as GameObject; 

			rocket.BroadcastMessage("Fire",SendMessageOptions.DontRequireReceiver);
			// When both simAircraft and aircraftRig are set, the aircraftRig assignment runs
			// second and its velocity wins for rockets with a rigidbody.
			if(simAircraft){
				if(rocket.GetComponent<Rigidbody>()!=null && !rocket.GetComponent<Rigidbody>().isKinematic )
					rocket.GetComponent<Rigidbody>().velocity = simAircraft.vFuseGndSpeed;
				else
					rocket.BroadcastMessage("SetStartSpeed",simAircraft.vFuseGndSpeed.magnitude,SendMessageOptions.DontRequireReceiver);
			}
			if(aircraftRig){
				if(rocket.GetComponent<Rigidbody>())
					rocket.GetComponent<Rigidbody>().velocity = aircraftRig.velocity;
				else
					rocket.BroadcastMessage("SetStartSpeed",aircraftRig.velocity.magnitude,SendMessageOptions.DontRequireReceiver);
			}

			foreach(Collider col in collidersToIgnore){
				Physics.IgnoreCollision(rocket.GetComponent<Collider>(),col);
			}

			rocket.BroadcastMessage("SetSide",mySide,SendMessageOptions.DontRequireReceiver);

			// The push is along the rocket's own forward axis and adds to the inherited velocity.
			if(launchForce>0)
				rocket.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward*launchForce);

			if(ownerPlayer!=null)
				rocket.BroadcastMessage("SetOwnerPlayer",ownerPlayer,SendMessageOptions.DontRequireReceiver);

			//自杀式无人机
			if(myTarget!=null){
				rocket.BroadcastMessage("SetTarget",myTarget,SendMessageOptions.DontRequireReceiver);
				// The target is cleared after each launch, so later shots get no target unless
				// FireWithTarget supplies a new one.
				myTarget = null;
			}

			if(muzzleFlash)muzzleFlash.SetActive(false);
		}
	}
}
