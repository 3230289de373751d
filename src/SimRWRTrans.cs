/*
 * Sends radar-warning messages to the aircraft that a weapon or radar is aimed at. A heat-seeker
 * launch (Fire) sends LAUNCH, targeted fire and semi-active lock send LOCK, and each radar sweep
 * (RadarUpdate) sends SEARCH for every listed contact. When forceLock is set, launches and
 * searches go out as LOCK instead. Each message carries this object's position relative to the
 * sea-level object and goes to the target's parent when that parent is tagged Player.
 */
using UnityEngine;

public class SimRWRTrans : MonoBehaviour {

	public SimHeatSeekMissile simHeatSeek;
	public SimRadar simRadar;
	public bool forceLock;
	public bool isPlayerRadar ;
	Transform target;
	Transform tSeaLevel;

	void Start(){
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}

	void SetObserverMode(){
		// Observer copies remove this component, so they send no warnings.
		Destroy(gameObject.GetComponent<SimRWRTrans>());
	}

	void Fire(){
		if(simHeatSeek){
			target = simHeatSeek.myTarget;
			Send_Launch();
		}
	}

	void FireWithTarget(Transform myTarget){
		target = myTarget;
		Send_Lock();
	}

	void RadarUpdate(){
		if(simRadar){
			for(int i=0;i<simRadar.targetList.Count;i++){
				// target is overwritten for each contact, so after the loop it holds the last
				// non-null one.
				Transform match = (Transform)simRadar.targetList[i];
				if(match){
					if(match.parent!=null&&match.parent.tag=="Player"){
						target = match.parent;
					} else {
						target = match;
					}
					Send_Search();
				}
			}
		}
	}

	void SetSemiActiveTarget(Transform _target){
		target = _target;
		Send_Lock();
	}

	void Send_Lock(){
		Vector3 targetPos = transform.position - tSeaLevel.position;
		// Clients that are neither master nor a player radar return here, before any message is
		// sent.
		if(!PhotonNetwork.isMasterClient && !isPlayerRadar)return;//锁定，不需要通知其他人，感知杆和血条则不一样
		if(target==null)return;
		if(target.parent!=null && target.parent.tag == "Player"){
			target.parent.BroadcastMessage("RWR_Vector_LOCK",targetPos,SendMessageOptions.DontRequireReceiver);
		} else {
			target.BroadcastMessage("RWR_Vector_LOCK",targetPos,SendMessageOptions.DontRequireReceiver);
		}
	}

	void Send_Launch(){
		if(forceLock){
			Send_Lock();
		} else {
			Vector3 targetPos = transform.position - tSeaLevel.position;
			if(!PhotonNetwork.isMasterClient && !isPlayerRadar)return;
			if(target==null)return;
			if(target.parent!=null && target.parent.tag == "Player"){
				target.parent.BroadcastMessage("RWR_Vector_LAUNCH",targetPos,SendMessageOptions.DontRequireReceiver);
			} else {
				target.BroadcastMessage("RWR_Vector_LAUNCH",targetPos,SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void Send_Search(){
		if(forceLock){
			Send_Lock();
		} else {
			Vector3 targetPos = transform.position - tSeaLevel.position;
			if(!PhotonNetwork.isMasterClient && !isPlayerRadar)return;
			if(target==null)return;
			if(target.parent!=null && target.parent.tag == "Player"){
				target.parent.BroadcastMessage("RWR_Vector_SEARCH",targetPos,SendMessageOptions.DontRequireReceiver);
			} else {
				target.BroadcastMessage("RWR_Vector_SEARCH",targetPos,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
