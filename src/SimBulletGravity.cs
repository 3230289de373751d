/*
 * A physics-driven round. On enable it hides its tracer smoke under simplified graphics, and
 * SetStartSpeed launches its Rigidbody along its forward axis. The first trigger contact outside
 * the ignored layers and tags reports the owner and damage, spawns a splash and destroys the
 * round.
 */
using UnityEngine;

public class SimBulletGravity : MonoBehaviour {
	public int mySide = 1;
	public float bulletSpeed = 820;
	public bool isExplosive = true;
	public float damage = 7;
	
	public GameObject splashOnTerrain;
	public GameObject splashOnMetal;
	public GameObject splashOnWater;
	public GameObject splashExplosive;
	public GameObject tracerSmoke;
	
	private Transform tr;
	public PhotonPlayer ownerPlayer;
	private float startSPD;
	
	void OnEnable () {
		tr = transform;
		if( GlobalGraphics.simplifyGraphic == 1 && tracerSmoke ){
			tracerSmoke.SetActive(false);
		}
	}

	void SetSide(int side){
		mySide = side;
	}
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	
	void SetStartSpeed( float startSpeed ) {
		startSPD = startSpeed;
		// The launcher's speed adds to the muzzle speed, so 100 plus the default 820 gives 920
		// along forward.
		GetComponent<Rigidbody>().velocity = transform.forward * (startSPD + bulletSpeed);
	}

	void OnTriggerEnter( Collider other ){
		if( other.gameObject.layer == 16 || other.gameObject.layer == 17 ||
		    other.gameObject.layer == 5 || other.tag == "aimSpotUSA" ||
		    other.tag == "aimSpotNVA" ) return;

		if(ownerPlayer != null){
			other.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
		}

		// Unlike SimBullet, water and terrain colliders also get Damage here, and the owner is
		// reported even when the side is -1.
		if( mySide != -1 ){
			other.SendMessageUpwards( "Damage", new Vector2(damage, mySide), SendMessageOptions.DontRequireReceiver);
		}
		
		if( isExplosive ){
			Instantiate( splashExplosive, tr.position, Quaternion.identity );
		}
		else if(other.material.name == "Metal (Instance)"){
			Instantiate( splashOnMetal, tr.position, Quaternion.identity );
		}
		else if( other.gameObject.layer == 4 ){
			Instantiate( splashOnWater, tr.position, Quaternion.identity );
		}
		else if( other.gameObject.layer == 8 ){
			Instantiate( splashOnTerrain, tr.position, Quaternion.identity );
		}
		else{
			Instantiate( splashOnMetal, tr.position, Quaternion.identity );
		}
		
		Destroy( gameObject );
	}
}
