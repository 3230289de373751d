/*
 * Handles a projectile's impact. Side, owner and start speed arrive by message. The first trigger
 * contact outside the ignored layers and aim-spot tags reports the owner and damage up the hit
 * object's hierarchy. It then spawns one splash chosen by explosiveness, material, layer and tag,
 * and destroys the bullet.
 */
using UnityEngine;

public class SimBullet : MonoBehaviour{
	public int mySide = -1;
	public float bulletSpeed = 820;
	public bool isExplosive = true;
	public float damage = 7;
	public float recoil_Force;
	public float camera_Vibration;
	public PhotonPlayer ownerPlayer;
	
	public GameObject splashOnTerrainSnow;
	public GameObject splashOnTerrain;
	public GameObject splashOnMetal;
	public GameObject splashOnWater;
	public GameObject splashExplosive;
	public GameObject tracerSmoke;
	
	private Transform tr;
	
	public string playerOwnerName;
	private float startSPD;

	void OnEnable () {
		tr = transform;
	}

	void SetSide(int side){
		mySide = side;
	}
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
		playerOwnerName = _ownerPlayer.NickName;
	}

	void SetStartSpeed( float startSpeed ) {
		startSPD = startSpeed;
	}

	void OnTriggerEnter( Collider other ){
		if( other.gameObject.layer == 16 || other.gameObject.layer == 17 ||
		    other.gameObject.layer == 5 || other.tag == "aimSpotUSA" ||
		    other.tag == "aimSpotNVA" ) return;
		
		// A side of -1 deals no damage, and layers 4 and 8 never receive it; for those layers the
		// hit only picks a splash below.
		if( mySide != -1 && other.gameObject.layer != 4 && other.gameObject.layer != 8 ){
			if(ownerPlayer != null) other.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
			// The payload packs the amount in x and the side in y, e.g. (7, 1) for the default
			// damage on side 1.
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
			if(other.tag == "SnowTerrain"){
				Instantiate( splashOnTerrainSnow, tr.position, Quaternion.identity );
			}
			else{
				Instantiate( splashOnTerrain, tr.position, Quaternion.identity );
			}
		}
		else{
			Instantiate( splashOnMetal, tr.position, Quaternion.identity );
		}

		
		Destroy( gameObject );
		

	}
}
