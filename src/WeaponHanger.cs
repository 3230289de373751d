/*
 * Loads one piece of ordnance onto a hardpoint and releases it. ReLoad runs one second after Start
 * and instantiates the prefab as a child. With attachGO set, the ordnance's joint and rigidbody
 * are removed and the rigidbody settings are saved, then rebuilt on Fire with the aircraft's
 * velocity. Without attachGO, the joint is tied to playerRigid. Side, AI, owner and remote
 * messages received here are forwarded to the new ordnance.
 */
using UnityEngine;


[ExecuteInEditMode]
public class WeaponHanger : MonoBehaviour {


	public PhotonPlayer ownerPlayer;
	public Rigidbody playerRigid;
	public GameObject ordnance_prefab;
	public GameObject attachGO; // if bomb use this, if rocket null
	public bool loaded;

	GameObject ordnance;
	/// <summary>
	/// -1 until RealReLoad saves the prefab's mass.
	/// </summary>
	float save_mass = -1f;
	float save_drag;
	float save_angular_drag;
	bool save_use_gravity;
	bool save_is_kinematic;

	public bool isRemote=false;
	
	public bool isAI;
	public int mySide = 1;



	void SetAIAircraft(){
		isAI = true;
	}

	void SetSide(int side){
		mySide = side;
	}

	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}

	void Awake () {
		loaded = false;
		if(attachGO != null){
			transform.parent = attachGO.transform;
		}
	}


	// Use this for initialization
	void Start () {
		Invoke("ReLoad", 1f);
	}
	
	void SetRemoteMode(){
		isRemote = true;
	}

	void Fire () {
		
		if (ordnance != null ) {
			
			AircraftMasterSetting acfMas = playerRigid.GetComponent<AircraftMasterSetting>();
			
			if(acfMas != null){
				// Stops the released ordnance from colliding with the aircraft's own enabled
				// colliders.
				foreach (Collider c in acfMas.collidersToIgnore) {
					if(c != null && c.enabled)
						Physics.IgnoreCollision(ordnance.GetComponent<Collider>(), c );
				}
			}
			
			// Ordnance_with_attach_pin
			if(attachGO != null){
				// The rigidbody is rebuilt from the saved values, which are applied only when
				// playerRigid is set.
				Rigidbody o_rigid = ordnance.AddComponent<Rigidbody>();

				if(playerRigid != null){
					o_rigid.velocity = playerRigid.velocity;
					o_rigid.angularVelocity = playerRigid.angularVelocity;
					
					o_rigid.mass = save_mass;
					o_rigid.drag = save_drag;
					o_rigid.angularDrag = save_angular_drag;
					o_rigid.useGravity = save_use_gravity;
					o_rigid.isKinematic = save_is_kinematic;
				}
			}
			else {
				// rocket
				if(playerRigid!= null && ordnance.GetComponent<Rigidbody>()){
					ordnance.GetComponent<Rigidbody>().velocity = playerRigid.velocity;	
				}
			}

			if(GetComponent<AudioSource>())
				GetComponent<AudioSource>().Play();

			// Nothing here reloads; ReLoad must be called again.
			loaded = false;
		}
		
	}

	void JettisonDrop () {
		loaded = false;

	}

	void ReLoad () {
		// RealReLoad also returns while the hanger has any child, so a reload can stop there after
		// loaded is already set.
		if (loaded)
			return;
		loaded = true;

		RealReLoad();
	}

	void RealReLoad () {

		// One Reload() is allowed per hanger 
		if(transform.childCount > 0)
			return;
		
		// Instantiate
		ordnance = Instantiate(ordnance_prefab, transform.position, transform.rotation) as GameObject;
		ordnance.SetActive(false);
		ordnance.transform.parent = transform ;

		FixedJoint o_joint = ordnance.GetComponent<FixedJoint>();
		Rigidbody o_rigid = ordnance.GetComponent<Rigidbody>();

		if(attachGO != null){
			// Ordnance_with_attach_pin
			Destroy(o_joint);

			// save params
			save_mass = o_rigid.mass;
			save_drag = o_rigid.drag;
			save_angular_drag = o_rigid.angularDrag;
			save_use_gravity = o_rigid.useGravity;
			save_is_kinematic = o_rigid.isKinematic;

			// Destroy takes effect at the end of the frame, after the values above are read.
			Destroy(o_rigid);
		}
		else {
			// Ordnance_without_attach_pin, rocket
			o_rigid.velocity = playerRigid.velocity;

			// Attach to aircraft body
			ordnance.transform.localPosition = Vector3.zero;
			// The joint keeps the ordnance fixed to the aircraft body until release.
			o_joint.connectedBody = playerRigid;
		}
		ordnance.SetActive(true);

		// Pass messages
		if(isRemote){
			ordnance.BroadcastMessage("SetRemoteMode", SendMessageOptions.DontRequireReceiver);
			// Remote copies always get side -1.
			ordnance.BroadcastMessage("SetSide", -1 , SendMessageOptions.DontRequireReceiver);
		}
		else {
			// offline or online-master
			if(isAI){
				// These sends lack DontRequireReceiver, so Unity logs an error if nothing answers.
				ordnance.BroadcastMessage("SetAIAircraft");
			}
			ordnance.BroadcastMessage("SetSide", mySide);
			if(ownerPlayer != null)	ordnance.BroadcastMessage("SetOwnerPlayer", ownerPlayer , SendMessageOptions.DontRequireReceiver);

		}
		
	}
}
