/*
 * Models an arresting wire. When a PlayerHook collider carrying SimArresterHook enters, the wire
 * stores the hook, hook top and aircraft, and sets itself as the hook's caughtWire. FixedUpdate
 * then brakes the aircraft toward the boat's velocity, or toward zero, once it is past wireMinLen,
 * and drops it beyond wireMaxLen. Update draws both line renderers from each nail to the hook top,
 * or straight between the nails when nothing is held. ReleaseNow, broadcast by the raised hook,
 * clears all references.
 */
using UnityEngine;

public class SimArresterWire : MonoBehaviour {

	public Transform tAircraft;
	public Rigidbody rigAircraft;
	public Rigidbody rigBoat;
	Transform t;
	Transform tHookTop;
	Transform tHook;
	Transform tLooker;
	
	public Transform tLeftMail;
	public Transform tRightNail;
	
	public LineRenderer wireRenderer1;
	public LineRenderer wireRenderer2;
	
	public float wireLen;
	public float wireMinLen = 5;
	float wireMaxLen = 50;
	float wireStrenFactor = 250;

	// Use this for initialization
	void Start () {
		t = transform;
		
		tLooker = new GameObject().transform;
		// tLooker sits at the wire's origin and is turned toward the aircraft every physics step.
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
			
	}
	
	void FixedUpdate(){
		if( tAircraft ){
			wireLen = Vector3.Distance(tAircraft.position, t.position);
			// Past 50 units only tAircraft is cleared; rigAircraft and tHookTop stay set until
			// ReleaseNow.
			if(wireLen>wireMaxLen){
				tAircraft = null;
				return;
			}
			
			tLooker.LookAt(tAircraft);
			
			if(wireLen>wireMinLen){		
				if(rigBoat){
					// Force grows with both speed difference and stretch. For example, an aircraft
					// 30 faster than the boat at wireLen 10 gets 30*250*10 = 75000 against its
					// relative motion, applied at the hook top.
					rigAircraft.AddForceAtPosition((rigBoat.velocity - rigAircraft.velocity)*wireStrenFactor*(wireLen), tHookTop.position);
				}else{
					rigAircraft.AddForceAtPosition(-rigAircraft.velocity*wireStrenFactor*(wireLen), tHookTop.position);
				}

			}
		}
	}
	// Update is called once per frame
	void Update () {
		if( tAircraft ){
			if(tHookTop){
				wireRenderer1.SetPosition(0, tLeftMail.position);
				wireRenderer1.SetPosition(1, tHookTop.position);
				
				wireRenderer2.SetPosition(0, tRightNail.position);
				wireRenderer2.SetPosition(1, tHookTop.position);
			}
		
		}else{
			// With no aircraft, both renderers lie over the same segment between the nails, in
			// opposite directions.
			wireRenderer1.SetPosition(0, tLeftMail.position);
			wireRenderer1.SetPosition(1, tRightNail.position);
			
			wireRenderer2.SetPosition(0, tRightNail.position);
			wireRenderer2.SetPosition(1, tLeftMail.position);
		}
		
	}
	
	void OnTriggerEnter(Collider other) {
		
		if( other.tag=="PlayerHook" ){
			if(GetComponent<AudioSource>()){
				GetComponent<AudioSource>().Play();
			}
			// Only hooks with SimArresterHook are caught; the sound plays for any
			// PlayerHook-tagged collider.
			SimArresterHook hook = other.GetComponent<SimArresterHook>();
			if(hook){
				tHook = other.transform;
				tHookTop = hook.tHookTop;
				hook.caughtWire = t;
				rigAircraft = hook.aircraftRig;
				tAircraft = hook.aircraftRig.transform;
			}
		}
	}
	
	void ReleaseNow(){
		if(tAircraft){
			tAircraft = null;
		}
		if(tHook){
			tHook = null;
		}
		if(tHookTop){
			tHookTop = null;
		}
		if(rigAircraft){
			rigAircraft = null;
		}
	}
	
}
