using UnityEngine;

public class RotorCollision : MonoBehaviour {	
	public bool act;
		
	// Use this for initialization
	void Start () {
		// Collisions are ignored for the first 3 s, while the aircraft settles after spawning.
		Invoke("SlowStart", 3.0f);
	}
	
	// Wait until aircraft stablize on ground to activate collision
	void SlowStart()
	{
		act = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		int layer = other.gameObject.layer;
		if (act)
		{
			// Only these layers cause damage, and only after act is set.
			if ((layer == 8) || (layer == 27) || (layer == 28) || (layer == 29) || (layer == 30) || (layer == 31))
			{
				// Any handler named TotalDamage on this object or its parents receives this.
				SendMessageUpwards("TotalDamage");
			}
		}
	}


}
