/*
 * Each radar update, sorts the targets on simRadar into front, right, rear and left sectors around
 * this object's heading, and passes each sector's targets and distances to the gun groups set for
 * it. A helper transform, tLooker, made in Start, is aimed at each target so that its local yaw
 * gives the bearing. Groups set as 360 get the radar's full lists unchanged. All messages go out
 * by BroadcastMessage with DontRequireReceiver, so objects without a handler ignore them. When the
 * radar list is empty, every group is told to clear its targets instead.
 */
using UnityEngine;
using System.Collections;

public class GunGroupManager : MonoBehaviour {

	/// <summary>
	/// Child of this transform with zero local pose, so its local yaw after LookAt is the target's
	/// bearing relative to this object's forward. Start must have run before RadarUpdate, or it is
	/// null.
	/// </summary>
	private Transform tLooker;
	public SimRadar simRadar;
	public GameObject gunGroup360;
	public GameObject gunGroup_Front;
	public GameObject gunGroup_Right;
	public GameObject gunGroup_Left;
	public GameObject gunGroup_Rear;

	/// <summary>
	/// Each element gets the same messages as its single-object counterpart. The code reads Length
	/// on every array, so each must be assigned, even if empty.
	/// </summary>
	public GameObject[] gunGroups360;
	public GameObject[] gunGroups_Front;
	public GameObject[] gunGroups_Right;
	public GameObject[] gunGroups_Left;
	public GameObject[] gunGroups_Rear;
	private Transform t;


	// Use this for initialization
	void Start () {
		t = transform;
		
		// The new object is parented and its local position and rotation are zeroed, so its axes
		// match this object's and only the LookAt rotation differs.
		tLooker = new GameObject().transform;
		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
		tLooker.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Reads simRadar.targetList and simRadar.targetDist as parallel lists, where entry i of one
	/// pairs with entry i of the other.
	/// </summary>
	void RadarUpdate () {

		if(simRadar.targetList.Count == 0) {//When there is no targets on radar, then just clear the gunGroups lists
			if(gunGroup_Front)
				gunGroup_Front.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			if(gunGroup_Right)
				gunGroup_Right.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			if(gunGroup_Rear)
				gunGroup_Rear.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			if(gunGroup_Left)
				gunGroup_Left.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			
			if(gunGroup360)
				gunGroup360.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			
			
			foreach(GameObject go in gunGroups_Front) 
				go.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			foreach(GameObject go in gunGroups_Right) 
				go.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			foreach(GameObject go in gunGroups_Left) 
				go.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			foreach(GameObject go in gunGroups_Rear) 
				go.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			foreach(GameObject go in gunGroups360) 
				go.BroadcastMessage("ClearAllTargets", SendMessageOptions.DontRequireReceiver);
			
			// With no targets, the sector lists below would all be empty anyway, and
			// ClearAllTargets has already been sent.
			return;//No use to process the rest of this function if there is no targets in radar targetList
		}


		if(gunGroup360 || gunGroups360.Length > 0) {
			if(simRadar.targetList.Count > 0) {//Send the 360 target(s) list and distance(s) to one single gun group called '360degree'
				if(gunGroup360) {
					gunGroup360.BroadcastMessage("SetTargetList", simRadar.targetList, SendMessageOptions.DontRequireReceiver);
					gunGroup360.BroadcastMessage("SetTargetDist", simRadar.targetDist, SendMessageOptions.DontRequireReceiver);
				}

				foreach(GameObject go in gunGroups360) {
					go.BroadcastMessage("SetTargetList", simRadar.targetList, SendMessageOptions.DontRequireReceiver);
					go.BroadcastMessage("SetTargetDist", simRadar.targetDist, SendMessageOptions.DontRequireReceiver);
				}
			}
			// If no directional group, single or array, is set, the 360 delivery above is all
			// there is to do.
			if(gunGroup_Front == null && gunGroup_Right == null && gunGroup_Rear == null && gunGroup_Left == null
			   && gunGroups_Front.Length == 0 && gunGroups_Right.Length == 0 && gunGroups_Rear.Length == 0 && gunGroups_Left.Length == 0) return; // if you dont want front, left, right, rear just once target5 within 360 degree gunGroup then dont process the rest of this function
		}

		

		// Fresh lists are made on every call, so no group keeps a list that is refilled later.
		// Each target list grows together with its distance list, which keeps the indices paired.
		ArrayList gunGroup_FrontTargets = new ArrayList();
		ArrayList gunGroup_RightTargets = new ArrayList();
		ArrayList gunGroup_RearTargets = new ArrayList();
		ArrayList gunGroup_LeftTargets = new ArrayList();

		ArrayList gunGroup_FrontTargetsDist = new ArrayList();
		ArrayList gunGroup_RightTargetsDist = new ArrayList();
		ArrayList gunGroup_RearTargetsDist = new ArrayList();
		ArrayList gunGroup_LeftTargetsDist = new ArrayList();

		for(int i=0; i < simRadar.targetList.Count; i++) {
			Transform targetInfo = (Transform)simRadar.targetList[i];
			
			// targetDist must hold boxed floats at the same indices as targetList, or this cast
			// fails.
			float dist = (float)simRadar.targetDist[i];

			tLooker.LookAt(targetInfo);
			float angle = tLooker.localEulerAngles.y;
			// localEulerAngles.y lies in [0, 360). Folding values above 180 gives (-180, 180]. For
			// example, a target due left reads 270, which becomes -90; a target due right stays
			// 90.
			if(angle > 180) angle-=360;


			float delta = angle;

			// Each sector is a half-plane, and a sector is only filled if that side has a group.
			// Away from the boundaries, a target falls in exactly one of front or rear and one of
			// right or left. For example, delta 45 goes to front and right, and delta -135 goes to
			// rear and left. At exactly ±90, a target falls in three sectors.
			if((gunGroup_Front != null || gunGroups_Front.Length > 0) && delta >= -90 && delta <= 90) {//Is in Front of our aircraft?
				gunGroup_FrontTargets.Add(targetInfo);
				gunGroup_FrontTargetsDist.Add(dist);
			}
			if((gunGroup_Right != null || gunGroups_Right.Length > 0) && delta >= 0 && delta <= 180) {//Is in Right of our aircraft?
				gunGroup_RightTargets.Add(targetInfo);
				gunGroup_RightTargetsDist.Add(dist);
			}
			if(gunGroup_Rear != null || gunGroups_Rear.Length > 0) {
				// && binds tighter than ||, so this reads as two ranges: [-180, -90] or [90, 180].
				if(delta >= -180 && delta <= -90 || delta >= 90 && delta <= 180) {//Is Rear of our aircraft?
					gunGroup_RearTargets.Add(targetInfo);
					gunGroup_RearTargetsDist.Add(dist);
				}
			}
			if((gunGroup_Left != null || gunGroups_Left.Length > 0) && delta >= -180 && delta <= 0) {//Is Left of our aircraft?
				gunGroup_LeftTargets.Add(targetInfo);
				gunGroup_LeftTargetsDist.Add(dist);
			}
		}

		// The single groups get their lists even when they are empty, which replaces any targets
		// they held before.
		if(gunGroup_Front) {
			gunGroup_Front.BroadcastMessage("SetTargetList", gunGroup_FrontTargets, SendMessageOptions.DontRequireReceiver);
			gunGroup_Front.BroadcastMessage("SetTargetDist", gunGroup_FrontTargetsDist, SendMessageOptions.DontRequireReceiver);
		}
		if(gunGroup_Right) {
			gunGroup_Right.BroadcastMessage("SetTargetList", gunGroup_RightTargets, SendMessageOptions.DontRequireReceiver);
			gunGroup_Right.BroadcastMessage("SetTargetDist", gunGroup_RightTargetsDist, SendMessageOptions.DontRequireReceiver);
		}
		if(gunGroup_Left) {
				gunGroup_Left.BroadcastMessage("SetTargetList", gunGroup_LeftTargets, SendMessageOptions.DontRequireReceiver);
				gunGroup_Left.BroadcastMessage("SetTargetDist", gunGroup_LeftTargetsDist, SendMessageOptions.DontRequireReceiver);
		}
		if(gunGroup_Rear) {
			gunGroup_Rear.BroadcastMessage("SetTargetList", gunGroup_RearTargets, SendMessageOptions.DontRequireReceiver);
			gunGroup_Rear.BroadcastMessage("SetTargetDist", gunGroup_RearTargetsDist, SendMessageOptions.DontRequireReceiver);
		}

		
		//Same as above, just this is for more number of gun groupd
		foreach(GameObject go in gunGroups_Front) {
				go.BroadcastMessage("SetTargetList", gunGroup_FrontTargets, SendMessageOptions.DontRequireReceiver);
				go.BroadcastMessage("SetTargetDist", gunGroup_FrontTargetsDist, SendMessageOptions.DontRequireReceiver);
		}
		// The array groups get the same list instances as the single groups on the same side.
		foreach(GameObject go in gunGroups_Right) {
			go.BroadcastMessage("SetTargetList", gunGroup_RightTargets, SendMessageOptions.DontRequireReceiver);
			go.BroadcastMessage("SetTargetDist", gunGroup_RightTargetsDist, SendMessageOptions.DontRequireReceiver);
		}
		foreach(GameObject go in gunGroups_Left) {
			go.BroadcastMessage("SetTargetList", gunGroup_LeftTargets, SendMessageOptions.DontRequireReceiver);
			go.BroadcastMessage("SetTargetDist", gunGroup_LeftTargetsDist, SendMessageOptions.DontRequireReceiver);
		}
		foreach(GameObject go in gunGroups_Rear) {
			go.BroadcastMessage("SetTargetList", gunGroup_RearTargets, SendMessageOptions.DontRequireReceiver);
			go.BroadcastMessage("SetTargetDist", gunGroup_RearTargetsDist, SendMessageOptions.DontRequireReceiver);
		}
	}
}
