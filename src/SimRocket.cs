/*
 * A rocket that flies straight along its forward axis and explodes on its first qualifying trigger
 * contact, dealing area damage. Side and owner arrive by message from the launcher and are passed
 * on with the damage.
 */
using UnityEngine;

public class SimRocket : MonoBehaviour {

	public PhotonPlayer ownerPlayer;

	public GameObject ExplosionPrefab;

	public Transform myTarget;//自杀式无人机
	public float damage = 32.0f;
	public float damageRadius = 50.0f;
	public float mySide = 1;
	public float speed = 340;
	public float startSPD;

	Transform tr;
	float startTime;

	void OnEnable () {
		tr	= transform;
		startTime = Time.time;
	}
	
	void OnTriggerEnter(Collider other) {
		OnTriggerExit(other);
	}

	void OnTriggerExit(Collider other){
		// Contacts within 0.5 s of OnEnable, on layers 16, 17 or 5, or tagged as aim spots do not
		// detonate.
		if(Time.time-startTime>0.5f&&other.gameObject.layer!=16&&other.gameObject.layer!=17&&other.gameObject.layer!=5&&other.tag!="aimSpotUSA"&&other.tag!="aimSpotNVA"){
			Collider[] hitColliders = Physics.OverlapSphere(tr.position, damageRadius);
			foreach (Collider col in hitColliders){
				if(ownerPlayer!=null){
					col.SendMessageUpwards("SetLastDamageByPlayer",ownerPlayer,SendMessageOptions.DontRequireReceiver);
					col.BroadcastMessage("SetLastDamageByPlayer",ownerPlayer,SendMessageOptions.DontRequireReceiver);
				}
				// Every collider in the sphere gets full damage regardless of distance, so an
				// object with several colliders inside receives Damage once per collider.
				col.SendMessageUpwards("Damage",new Vector2(damage,mySide),SendMessageOptions.DontRequireReceiver);
			}
			Instantiate(ExplosionPrefab, tr.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}

	void FixedUpdate () {
		// For example, speed 340 plus a start speed of 200 moves it 540 units per second; inside
		// FixedUpdate, Time.deltaTime is the fixed step.
		tr.Translate(Vector3.forward*(speed + startSPD)*Time.deltaTime);
	}

	void SetStartSpeed(float startSpeed){
		startSPD = startSpeed;
	}

	void SetTarget(Transform newTarget){
		myTarget = newTarget;
	}

	void SetSide(float side){
		mySide = side;
	}
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer= _ownerPlayer;
	}
}
