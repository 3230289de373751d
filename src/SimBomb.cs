/*
 * A bomb that stays attached by joints until a Fire or JettisonDrop message arms it. Arming
 * enables its collider, removes the joints, restores its mass, optionally tumbles it, and
 * unparents it after one second. An armed bomb that touches a solid collider explodes at once or
 * one second later. The explosion damages everything in a sphere with a falloff by distance,
 * spawns a ground or water effect and possibly a crater, and then destroys the bomb. Remote copies
 * show only the effects.
 */
using UnityEngine;


public class SimBomb : MonoBehaviour {
	
	private int collideLayer;
	
	public float mySide = 1;
	
	public PhotonPlayer ownerPlayer;
	
	public bool isTumble;
	public bool isArmed;
	public bool isRemote;
	
	public bool ExplodeOnContact;
	
	public bool isIgnoreWater = false;
	
	public float damage = 10000;
	public float damageRadius = 100;
	[HideInInspector]
	public Collider[] collidersToIgnore;
	
	public GameObject Explosion_prefab;
	public GameObject Water_Explosion_prefab;
	public GameObject bombCrater;
	
	public GameObject goBombRender;
	private bool isInternalBombMount = false;
	
	public bool isAI = false;
	
	
	private Transform tr;
	

	private float contactTime;
	private float dropTime;

	private Vector3 contactVel;
	
	private Rigidbody rigid;
	
	private float saved_mass;

	private float _damage;
	
	void SetAIAircraft () {
		isAI = true;
	}
	
	void SetInternalBombMount () {
		GetComponent<Rigidbody>().drag = 0;
		isInternalBombMount = true;
	}

	void Awake () {
		rigid = GetComponent<Rigidbody>();
		// In Arcade mode, the real mass is saved and a token mass of 0.1 is used while the bomb is
		// carried. Fire restores the saved mass.
		if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Arcade && rigid) {
			saved_mass = rigid.mass;
			rigid.mass = 0.1f;
		}
	}
	// Use this for initialization
	void Start () {
	
		// Doubled once in Start. For example, 100 becomes 200.
		damageRadius = damageRadius*2; //double the damageRadius 

		tr = transform;
		
		
		if(collidersToIgnore != null) {
			foreach (Collider ignoreCollider in collidersToIgnore) {
		
        		Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), ignoreCollider);
    		}
		}


		// The collider stays off while the bomb is carried, so it can't hit anything until Fire
		// enables it.
		gameObject.GetComponent<Collider>().enabled = false;
	}
	
	void OnTriggerEnter (Collider other) {
		if(!isArmed)
			return;
		
		// Recorded on any armed contact, even one rejected below. BombExplode steps back along
		// contactVel.
		contactTime = Time.time;
		
		if(rigid) {
			contactVel = rigid.velocity;
		}
		
		if(other.isTrigger) return; //we only want to accept other regular collider, and not trigger
		

		
		//After the first second explode on anything but layers 16, 17 and 5; on ground or water explode at any time
		if(Time.time - dropTime > 1 && other.gameObject.layer != 16 && other.gameObject.layer != 17 && other.gameObject.layer != 5 || other.gameObject.layer == 8 || other.gameObject.layer == 4 ) {
			
			// The hit layer later chooses the water or ground effect and whether a crater is made.
			collideLayer = other.gameObject.layer;
			
			// When water is ignored, the rigidbody is kept, so the bomb keeps falling through.
			if(isIgnoreWater && collideLayer == 4) {
				return;
			}
			
			// Removing the rigidbody halts the bomb where it hit. Update then skips its turning,
			// because rigid no longer tests true.
			Destroy(rigid);
			
			if(ExplodeOnContact) {
				BombExplode();
			} else {
				// Delayed fuse. contactTime is moved forward to match the explosion moment.
				Invoke("BombExplode", 1);
				contactTime += 1;
			}
		
		}

	}

	void BombExplode () {

		// For example, a velocity of (0, -200, 0) lifts the bomb by 5.5 units before the blast.
		tr.position -= 0.0275f*contactVel; //slightly offset it so that it will not penetrate the ground when explode

		if(!isRemote) {
			// Only the owning copy applies damage.
			Collider[] colliders = Physics.OverlapSphere(tr.position, damageRadius);
			float distance;
			foreach (Collider col in colliders) {
				
				bool ignoreCollision = false;
				
				if(col.GetType() == typeof(WheelCollider)) {
					ignoreCollision = true;
				}

			
				if(col.gameObject.layer == 16)//water
					ignoreCollision = true;

				if(col.gameObject.layer == 8)//ground
					ignoreCollision = true;

				if(col.gameObject.layer == 4)
					ignoreCollision = true;

				if(isRemote) {
					ignoreCollision = true;
				}


				if(!ignoreCollision) {
					distance = Vector3.Distance(col.transform.position, tr.position);
					// Damage falls off with the square of the distance to each collider's
					// transform. With damage 10000, a collider 50 units away takes 7500, and one
					// 100 or more units away takes 0.
					_damage = damage - distance * distance;
					if(_damage <= 0) _damage = 0;
					if(ownerPlayer != null && !isAI) {
						col.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
						col.BroadcastMessage("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver); //For Damageable subobject
					}	
					// Objects tagged ReLoad always take full damage, whatever their distance.
					if(col.tag == "ReLoad") {
						_damage = damage;
					}
					// The Vector2 carries the damage amount in x and the attacker's side in y.
					col.SendMessageUpwards("Damage", new Vector2(_damage, mySide), SendMessageOptions.DontRequireReceiver);
				}
			}

		}
	
	
		// Falls back to the normal explosion prefab when no water prefab is set.
		if(collideLayer == 4) {//Water
			if(Water_Explosion_prefab) {
				Instantiate(Water_Explosion_prefab, tr.position, Quaternion.identity);
			} else if(Explosion_prefab){
				Instantiate(Explosion_prefab, tr.position, Quaternion.identity);
			}
		} else {//GroundOrAircraft
			if(Explosion_prefab){
				Instantiate(Explosion_prefab, tr.position, Quaternion.identity);
			}
			
			RaycastHit hit2;
			// A crater is made only on layer 8 and only if a downward ray hits. It is aligned to
			// the surface normal and given a random yaw.
			if(collideLayer == 8 && bombCrater) {
				if(Physics.Raycast(tr.position, Vector3.down, out hit2)) {
					GameObject craterClone = (GameObject)Instantiate(bombCrater, hit2.point, Quaternion.identity);
					craterClone.transform.up = hit2.normal;
					craterClone.transform.Rotate(Vector3.up, Random.Range(0f, 360f));
				}
			}
		
		
		}
		
		Destroy(gameObject);
	}
	
	void SetOwnerPlayer (PhotonPlayer _ownerPlayer) {
		ownerPlayer = _ownerPlayer;
	}
	
	void Fire () {
		
		gameObject.GetComponent<Collider>().enabled = true;
		// Removing the joints frees the body from the aircraft. The parent link stays until
		// BreakFree runs.
		Destroy(gameObject.GetComponent<FixedJoint>());
		Destroy(gameObject.GetComponent<HingeJoint>());
		
		if(rigid) {
			rigid.drag = 0;
			if(rigid.mass == 0.1f) rigid.mass = saved_mass;
		}
		
		if(GetComponent<AudioSource>()) GetComponent<AudioSource>().Play();
		
		//What do you want to do once activated
		isArmed = true;
		

		// dropTime sets the start of the one-second window before contact on most layers counts,
		// and the 0.5 s delay before Update turns the nose.
		dropTime=Time.time;
		
		
		if(isTumble) //IF this bomb is a kind that has to tumble after release from plane ...
			rigid.AddRelativeTorque(new Vector3(Random.Range(0f, 20f), Random.Range(0f, 100f), 0f)); //make it a tumble in pitch and yaw
		

		// The bomb stays parented for one second, then BreakFree detaches it.
		Invoke("BreakFree", 1);

	}
	
	void JettisonDrop () {
		Fire();
	}
	
	void Update () {
		
			// After 0.5 s, a non-tumbling bomb slowly turns its nose toward its velocity. The
			// small factor of 0.1 × deltaTime makes the turn gradual.
			if(!isTumble && isArmed && Time.time - dropTime > 0.5f) {
				if(rigid) {
					tr.forward = Vector3.Lerp(tr.forward, rigid.velocity, Time.deltaTime*0.1f);
				}
			}

	}
	
	void BreakFree () {
		tr.parent = null;
	}
	
	void SetRemoteMode () {
		isRemote = true;
	}

	void SetObserverMode () {
		mySide = -1; 
	}

	void SetSide (int side) {
		mySide = side; 
	}
	
	void SetStartSpeedV3 (Vector3 v) {
		// Relies on rigid, which is set in Awake.
		rigid.velocity = v;
	}
}
