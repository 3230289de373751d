/*
 * Fuses a flak shell that bursts when its height above the SeaLevel-tagged object reaches a target
 * altitude, or when its timer runs out. It then spawns an explosion and destroys itself. Only the
 * master client deals area damage, sending owner and damage messages up from every collider in the
 * radius and down to each collider's direct children.
 */
using UnityEngine; using System.Collections;

public class SimBulletFlak : MonoBehaviour {
	public float mySide = 1;
	public float damageRadius = 50;
	public float timer = 3;	//second
	public float damage = 300;
	public float targetASL;
	public float myASL = -1;
	public GameObject flakExplosion;
	public bool useTargetASL;
	public float flak_timer_max_second = 4;
	public float timer_error;
	
	private Transform t;
	private Transform tSeaLevel;
	
	private PhotonPlayer ownerPlayer;
	private float startTime;
	private bool isExploded;

	void Start () {
		t = transform;
		startTime = Time.time;
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		myASL = -1;
	}
	
	void Update () {
		if(!isExploded){
			if(useTargetASL){
				// With altitude fusing, a target of 100 or less leaves the shell unexploded, since
				// this branch never checks the timer.
				if(targetASL <= 100) return;
				myASL = t.position.y - tSeaLevel.position.y;
				if(myASL >= targetASL){
					FlakExplode();
				}
			}
			else{
				if( Time.time - startTime >= timer){
					FlakExplode();
				}
			}
		}
	}
	
	void FlakExplode(){
		isExploded = true;
		Instantiate(flakExplosion, t.position, Quaternion.identity);
		
		if(PhotonNetwork.isMasterClient){
			Collider[] hitColliders = Physics.OverlapSphere(t.position, damageRadius);
			foreach (Collider other in hitColliders) {
				// This is damage minus distance, floored at 0: 300 damage at 40 m gives 260,
				// whatever damageRadius is.
				float dist = Mathf.Max(damage - Vector3.Distance(other.transform.position, t.position ), 0);
				
				if(ownerPlayer != null){
					other.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
					other.BroadcastMessage("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
				}

				other.SendMessageUpwards( "Damage", new Vector2(dist,mySide), SendMessageOptions.DontRequireReceiver);
				foreach (Transform child in other.transform) {
					child.BroadcastMessage( "Damage", new Vector2(dist,mySide), SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		Destroy(gameObject);
	}

	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}

	void SetSide(int side){
		mySide = side;
	}

	void SetTarget(Transform target){
	}
	
	void SetTimer( float _timer ){
		// The random error is added, then clamped to 1..flak_timer_max_second: 3 with an error of
		// 2 lands between 1 and 4 by default.
		timer = Mathf.Clamp(_timer + Random.Range(-timer_error, timer_error), 1, flak_timer_max_second);
	}
	
	void SetTargetASL( float _targetASL ){
		targetASL = _targetASL;
	}
}
