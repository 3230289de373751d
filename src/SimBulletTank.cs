/*
 * Simulates a tank shell that moves itself each physics step, losing 1% of its speed every step. A
 * non-explosive shell's first layer-9 contact sets armorHitOnce and messages ArmorHit. Contacts
 * before that deal damage at once, and later contacts are queued in hitList. ArmorHit finds the
 * plate, waits for a queued contact, moves to the plate and damages each queued collider.
 */
using UnityEngine; using System.Collections;

public class SimBulletTank : MonoBehaviour {
	public int mySide = 1;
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
	
	private float initialSpeed;
	
	private Rigidbody rig;
	private Transform tr;
	private float startSPD;
	
	public bool armorHitOnce;
	
	public ArrayList hitList = new ArrayList();

	void OnEnable () {
		tr = transform;
		if( GlobalGraphics.simplifyGraphic == 1 && tracerSmoke ){
			tracerSmoke.SetActive(false);
		}
		
		initialSpeed = bulletSpeed;
	}

	void SetSide(int side){
		mySide = side;
	}
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	
	void SetStartSpeed( float startSpeed ) {
		// initialSpeed was captured in OnEnable, so if this arrives afterwards a positive
		// startSpeed makes ArmorHit's speed ratio start above 1.
		bulletSpeed = bulletSpeed + startSpeed;
	}

	void OnTriggerEnter( Collider other ){
		if( other.gameObject.layer == 16 || other.gameObject.layer == 17 ||
		   other.gameObject.layer == 5 || other.tag == "aimSpotUSA" ||
		   other.tag == "aimSpotNVA" || other.tag == "Player" || 
		   other.name == "AimSpot" ) return;
		
		if( other.gameObject.layer == 9 && !isExplosive ){
			// Only the first armor contact counts; later layer-9 contacts on a non-explosive shell
			// are ignored.
			if(armorHitOnce) return;
			armorHitOnce = true;
			BroadcastMessage("ArmorHit");
		}
		else if(!armorHitOnce){
			ApplyDamage( other );
		}
		else if(armorHitOnce){
			hitList.Add(other);
			Debug.Log(hitList.Count+" Potential Damage: "+other.name);
		}
	}

	IEnumerator ArmorHit(){
		// Starts from where the shell was one physics step earlier, so a plate it is already inside or past is still found.
		float backStep = bulletSpeed / 0.99f * Time.fixedDeltaTime;
		// At 820 m/s with a 0.02 s step, backStep is about 16.57 m, and the ray reaches 15 m past
		// the current position.
		Ray ray = new Ray(tr.position - tr.forward * backStep, tr.forward);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 15f + backStep, 1 << 9)){
			// Grazing angle: a head-on hit gives 90 and a glancing one near 0; at 60, sin gives
			// 0.87 of the speed ratio and cos gives 0.5.
			float alpha = 90-Vector3.Angle(hit.normal, -tr.forward);
			float attackEngergyFactor = Mathf.Sin(alpha*Mathf.PI/180) * (bulletSpeed/initialSpeed);
			float reflectEngergyFactor = Mathf.Cos(alpha*Mathf.PI/180);
			
			Debug.Log("Bullet hit alpha: "+alpha);
			Debug.Log("Reflect energy factor: "+reflectEngergyFactor);
			Debug.Log("Attack energy factor: "+attackEngergyFactor);
			
			// Polls every 0.1 s until a later contact is queued; FixedUpdate keeps moving the
			// shell meanwhile.
			while(hitList.Count <= 0){
				yield return new WaitForSeconds(0.1f);
			}
			
			// The shell snaps back to the plate so splashes spawn there. Destroy takes effect
			// after the frame, so the loop still reaches every queued collider.
			tr.position = hit.point;
			
			for(int i=0;i<hitList.Count;i++){
				Collider c = (Collider)hitList[i];
				Debug.Log("Penetrated Hit Damage: "+c.name);
				ApplyDamage(c);
			}
		}
	}

	void ApplyDamage( Collider other ){
		if(ownerPlayer != null)other.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
		if( mySide != -1 &&  other.gameObject.layer != 4 && other.gameObject.layer != 8 ){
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

	void FixedUpdate () {
		tr.Translate( Vector3.forward * bulletSpeed * Time.deltaTime );
		// After 100 steps about 0.366 of the speed remains: 820 drops to roughly 300.
		bulletSpeed*=0.99f;
	}
}
