/*
 * Makes a tree fall over. A collision faster than 5, or Damage messages whose x values drain
 * health to zero or below, add a Rigidbody (centred on tCG when set), and two seconds later the
 * collider becomes a trigger.
 */
using UnityEngine;

public class DamagableTree : MonoBehaviour {

	public float health = 50;
	public Transform tCG;
	
	public bool isDestroyed;
	
	void OnCollisionEnter(Collision collision) {
		
			if(collision.relativeVelocity.magnitude > 5){
				TreeDestroy();
			}
			
	}
	
	void Damage(Vector2 vDamage){
		
		health -= vDamage.x;
		
		if(health <=0){
			TreeDestroy();
		}
	}
	
	void TreeDestroy(){
		// The isDestroyed guard keeps repeated hits from adding a second Rigidbody or scheduling
		// RemoveCollision again.
		if(!isDestroyed){
			isDestroyed = true;
			gameObject.AddComponent<Rigidbody>();
			if(tCG)
				gameObject.GetComponent<Rigidbody>().centerOfMass = tCG.localPosition;
			Invoke("RemoveCollision", 2);
		}
	}
	
	void RemoveCollision(){
		
		gameObject.GetComponent<Collider>().isTrigger = true;
	}
}
