/*
 * Chooses and spawns mission prefabs in a Photon room, with the master client controlling the
 * timing. After joining a room, the master counts down once per second and sends each tick, then
 * the chosen index, to all clients by RPC; offline it calls the local methods instead. Other
 * clients ask the master for the current index. missionManager_LoadMission replaces any loaded
 * mission, and on the master it also removes networked AI. The MissionSuccess and MissionFailed
 * coroutines announce the result and, 15 s later, start a new countdown on the master.
 */
using System.Collections;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class Dyn_MissionManagerNetwork : MonoBehaviour {
	public int missionIndex = 0;
	public GameObject[] MissionPrefabs;
	public GameObject currentMission;
	PhotonView photonView;
	
	GameObject FlightEnv;
	
	public CameraMover uiCam;
	public int unityEditorStartTestIndex;
	public bool testLoadMission = false;
	private int countDown = 0;
	private int countDownTime = 5;

	void Start () {
		
		// With one prefab the countdown starts at 0: the first tick shows 0, drops to -1 and loads
		// at once.
		if(MissionPrefabs.Length == 1){
			countDownTime = 0;
		}
		
		// The integer Random.Range excludes its maximum, so 3 prefabs give 0, 1 or 2.
		missionIndex = Random.Range(0, MissionPrefabs.Length);
		uiCam = GameObject.FindGameObjectWithTag("UICamera").GetComponent<CameraMover>();
		FlightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
		// RPCs go through the FlightEnvironment object's PhotonView, not through a view on this
		// object.
		photonView = FlightEnv.GetComponent<PhotonView>();
		
	}
	
	void PlayerDestroyed () {
		
		uiCam.SetCurrentPos(4);
		
	}

	IEnumerator missionManager_OnJoinedRoom () {
		
		
		yield return new WaitForSeconds(10);
		
		if(PhotonNetwork.isMasterClient){
			Debug.Log("I'm MasterClient, I gonna start mission."); 
			countDown = countDownTime;
			InvokeRepeating("CountDown", 1, 1f);
		}
		else{
			// Non-master clients never count down; the master answers in
			// missionManager_RequestLoadMission, targeting only the requester.
			photonView.RPC("RPC_RequestLoadMission", PhotonTargets.MasterClient, PhotonNetwork.player);
		}
		
	}
	void CountDown () {
		Debug.Log("New mission will start in " + countDown + " seconds."); 
		
		if(PhotonNetwork.offlineMode){
			missionManager_CountDown(countDown);
		}
		else{
			photonView.RPC("RPC_CountDown", PhotonTargets.All, countDown);
		}
		
		
		// The value is decremented after it is sent: with countDownTime 5, clients see 5, 4, 3, 2,
		// 1, and the fifth tick brings countDown to 0 and loads the mission.
		countDown--;
		
		if(countDown <= 0){
			CancelInvoke("CountDown");
			
			if(PhotonNetwork.offlineMode){
				missionManager_LoadMission(missionIndex);
			}
			else{
				photonView.RPC("RPC_LoadMission", PhotonTargets.All, missionIndex);
			}
			
		}
	}
	
	void missionManager_CountDown (int count) {
		
		FlightEnv.BroadcastMessage("showText", "New mission will start in " + count + " seconds." , SendMessageOptions.RequireReceiver);
	}
	
	void missionManager_LoadMission (int missionIndx) {
		// The index can arrive by RPC, so it is checked against this client's own prefab array.
		if(MissionPrefabs == null || missionIndx < 0 || missionIndx >= MissionPrefabs.Length){
			Debug.LogWarning("Mission index " + missionIndx + " is out of range.");
			return;
		}
		
		GameObject old_msn = null;
		old_msn = GameObject.FindGameObjectWithTag("LoadedMission");
		if(old_msn)
			Destroy(old_msn);
			
		// Only the master removes the networked AI; PhotonNetwork.Destroy removes those objects on
		// the other clients too.
		if(PhotonNetwork.isMasterClient){
			
			GameObject[] ai_1 = GameObject.FindGameObjectsWithTag("SIDE_1_AI_NETWORK");
			
			foreach (GameObject _ai in ai_1) {
				PhotonNetwork.Destroy(_ai);
			}
			
			GameObject[] ai_2 = GameObject.FindGameObjectsWithTag("SIDE_2_AI_NETWORK");
			
			foreach (GameObject _ai in ai_2) {
				PhotonNetwork.Destroy(_ai);
			}
			
		}
		
		
		missionIndex = missionIndx;
		currentMission = Instantiate(MissionPrefabs[missionIndx]) as GameObject;
		
		// The prefab's position and rotation are read before parenting and applied again as local
		// values, so the mission keeps its prefab offset relative to this object.
		Vector3 _pos = currentMission.transform.position;
		Vector3 _euler = currentMission.transform.localEulerAngles;
				
		currentMission.transform.parent = this.transform;
		currentMission.transform.localPosition = new Vector3(_pos.x, _pos.y, _pos.z); 
		currentMission.transform.localEulerAngles = new Vector3(_euler.x, _euler.y, _euler.z); 
	}
	
	void missionManager_RequestLoadMission (PhotonPlayer requester) {
	 	photonView.RPC("RPC_LoadMission", requester, missionIndex);
	}
	
	
	IEnumerator MissionSuccess () {
		
		yield return new WaitForSeconds(5);
		
		// Every client waits, but only the master announces, using one RPC to all; non-masters
		// still reach MissionReload, which does nothing for them.
		if(PhotonNetwork.isMasterClient){
			if(PhotonNetwork.offlineMode){
				showMissionSuccess();
			}
			else{
				photonView.RPC("RPC_showMissionSuccess", PhotonTargets.All);
			}
		}
		
		yield return new WaitForSeconds(10);
		
		MissionReload();
		
	}
	
	void showMissionSuccess () {
		FlightEnv.BroadcastMessage("showText", "Mission accomplished!", SendMessageOptions.RequireReceiver);
	}
	
	void showMissionFailed () {
		FlightEnv.BroadcastMessage("showText", "Mission failed!", SendMessageOptions.RequireReceiver);
	}
	
	IEnumerator MissionFailed () {
		
		yield return new WaitForSeconds(5);
		
		if(PhotonNetwork.isMasterClient){
			if(PhotonNetwork.offlineMode){
				showMissionFailed();
			}
			else{
				photonView.RPC("RPC_showMissionFailed", PhotonTargets.All);
			}
		}
		
		yield return new WaitForSeconds(10);
		
		MissionReload();
		
	}
	
	void MissionReload () {
		
		if(PhotonNetwork.isMasterClient){
			// The new index is drawn independently, so it can repeat the previous mission.
			missionIndex = Random.Range(0, MissionPrefabs.Length);
			
			Debug.Log("I'm MasterClient, I gonna start a new mission."); 
			countDown = countDownTime;
			InvokeRepeating("CountDown", 1, 1f);
		}
		
	}
}
