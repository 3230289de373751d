using UnityEngine;

/// <summary>
/// Hides this object from radar by moving it to layer 0 until a radar warning paints it. It then
/// stays visible for 10 seconds after the last warning.
/// </summary>
public class RadarPickup : MonoBehaviour {
	
	//We dont use OnTriggerEnter for this script because we are sitting inside of the cone, and OnTriggerEnter is inly called once in the beginning.
	//But what we want is to monitor the space inside of the radar cone continuously. When it no longer hit us, then we want to decrease timer and do not paint us instantly
	//So we have to uses Awake() to set us off from radarLayer, and Start() to do InvokeRepeating
	private int myLayer;
	private int timer = 0;
	
	private string pickupTag = "RadarPainted";
	
	void Awake () {
		// The original layer is kept so it can be restored when the object is painted.
		myLayer = gameObject.layer;
		gameObject.layer = 0;
		
	}
	
	
	void Start () {
		InvokeRepeating("SlowUpdate", 1f, 1f);
	}
	
	void SlowUpdate () {
		if(timer > 0) {
			timer--;
			// Reaching 0 puts the object back on layer 0 and clears the painted tag.
			if(timer == 0) {
				gameObject.layer = 0;
				gameObject.tag = "Untagged";
			}
		}
	}
	
	void RWR_Audible (AudioClip sound) {
		gameObject.tag = pickupTag;
		gameObject.layer = myLayer;
		// Each warning resets the timer to 10, so continuous painting keeps the object visible.
		timer = 10;
	}
		
	void RWR_Audible_Loop (AudioClip sound) {
		RWR_Audible(sound);
	}

	// The radar warnings sent to a target paint it too.
	void RWR_Vector_LOCK (Vector3 relPos) {
		RWR_Audible(null);
	}

	void RWR_Vector_LAUNCH (Vector3 relPos) {
		RWR_Audible(null);
	}

	void RWR_Vector_SEARCH (Vector3 relPos) {
		RWR_Audible(null);
	}
}
