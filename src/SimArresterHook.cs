/*
 * Drives the tail hook from hookController.hookDown. While the hook is up, it releases any caught
 * wire, zeroes its local angles and disables its collider. While down, the collider is on only
 * until SimArresterWire sets caughtWire. While a wire is held, the hook pitches toward it each
 * frame, using tRef, a helper transform created two seconds after Start under the same parent.
 */
using UnityEngine;

public class SimArresterHook : MonoBehaviour {

	public Rigidbody aircraftRig;
	
	public Transform caughtWire;
	
	Transform t;
	Transform tRef;
	
	public Transform tHookTop;
	
	public SimAircraftHookControl hookController;

	// Use this for initialization
	void Start () {
		t = transform;
		Invoke("SlowStart", 2.0f);
	}
	
	void SlowStart(){
		t = transform;
		
		tRef = new GameObject().transform;
		tRef.parent = t.parent;
		tRef.localPosition = Vector3.zero;
		tRef.localEulerAngles = Vector3.zero;
		tRef.name = "tHookLook";
	}
	
	// Update is called once per frame
	void Update () {
		if(!hookController.hookDown){
			if(caughtWire!=null){
				// Tells the wire to clear its aircraft references through
				// SimArresterWire.ReleaseNow.
				caughtWire.BroadcastMessage("ReleaseNow");
				caughtWire = null;
			}
			
			t.localEulerAngles = Vector3.zero;
			
			GetComponent<Collider>().enabled = false;
			
		}else{
			if(caughtWire){
				// Turning the collider off once caught keeps a second wire from grabbing the hook.
				GetComponent<Collider>().enabled = false;
			}else{
				GetComponent<Collider>().enabled = true;
			}
		}
		
		
		if(caughtWire){
			tRef.LookAt(caughtWire);
			// tRef shares the hook's parent, so its local x angle is a pitch in the hook's frame;
			// yaw and roll are kept at zero.
			t.localEulerAngles = new Vector3(tRef.localEulerAngles.x, 0, 0);
		}
		
	}
}
