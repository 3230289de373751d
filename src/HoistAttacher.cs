using UnityEngine;
using System.Collections;

public class HoistAttacher : MonoBehaviour {
	// status enum
	public enum HoistStatus {
		Released, 
		Attached,
		Waiting
	}
	
	// attached object and bridge cables to do so
	public GameObject goCargo;
	public LineRenderer lineRenderer;
	Transform tGoCargo;
	
	public HoistStatus hoistStatus;
	Transform tHoist;
	SpringJoint joint;
	
	public string Hoist_tag = "Hoist";
	public string Dropoff_name = "DropOffZone";
	int releaseDelay = 3;
	public float slingLength = 5;
	public Vector3 slingAnchor = Vector3.zero;
	public bool isMaster=true;
	float spring = 10000000;

	// Use this for initialization
	void Start () {
		tGoCargo = goCargo.transform;
	}

	void OnTriggerEnter (Collider other) {
		// Only a Released hoist can grab, so a hook that touches again while Attached or Waiting
		// adds no second joint.
		if (other.tag==Hoist_tag && hoistStatus==HoistStatus.Released) {
			tHoist = other.transform;
			
			// attach the cargo cable to the hoist
			joint = goCargo.AddComponent<SpringJoint>();
			joint.anchor = slingAnchor;	
			joint.maxDistance = slingLength;		
			joint.spring = spring;
			// The joint ties to the rigidbody on the hook's parent, not on the hook itself.
			joint.connectedBody = tHoist.parent.GetComponent<Rigidbody>();
			hoistStatus = HoistStatus.Attached;
			if(isMaster){
				SendMessageUpwards("HoistAttached", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// Release is only started by the master copy, and only while a hook is attached.
		if (other.name==Dropoff_name && hoistStatus==HoistStatus.Attached && tHoist!=null && isMaster) {
			// send the release command
			Debug.Log("Hoist release: "+Time.time);
			// BroadcastMessage starts the ReleaseHoist coroutine on this object and its children.
			BroadcastMessage("ReleaseHoist");
		}
	}
	
	IEnumerator ReleaseHoist() {
		// do not repeat
		hoistStatus = HoistStatus.Waiting;
			
		// Counts down releaseDelay seconds, 3 by default, showing 3, 2, 1 before the joint goes.
		for(int i=releaseDelay;i>0;i--) {
			if(isMaster)
				SendMessageUpwards("showText","Load release in: "+i);
			yield return new WaitForSeconds(1);
		}
		
		// detach the cargo hoist cable
		Destroy(joint);
		// Clearing tHoist hides the cable line in Update.
		tHoist = null;

		if(isMaster){
			SendMessageUpwards("HoistReleased", SendMessageOptions.DontRequireReceiver);
		}
		
		// The cargo stays in Waiting for 30 seconds after release before it can be hooked again.
		yield return new WaitForSeconds(30); // breathing time
		hoistStatus = HoistStatus.Released;
	}
	
	// !! the cable form another vehicle must be grappled !!!
	void Update () {
		if (tHoist) {
			lineRenderer.enabled = true;
			lineRenderer.SetPosition(0, tGoCargo.position);
			lineRenderer.SetPosition(1, tHoist.position);
		} else {
			lineRenderer.enabled = false;
		}
	}
}
