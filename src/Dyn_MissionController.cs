/*
 * Tracks the primary targets of two sides and ends the mission when one side has none left. Every
 * two seconds, SlowUpdate1 rescans all ObjectInfo components into two per-side lists. From 60
 * seconds on, SlowUpdate2 reads those lists and sends MissionSuccess or MissionFailed up the
 * hierarchy and down to children, chosen by mySide. Both result handlers show texts and then
 * destroy this object, which also stops the repeating calls. When gameDist does not match
 * GlobalDist.gameDist, enable is false and every entry point returns at once.
 */
using System;
using System.Collections;
using UnityEngine;


public class Dyn_MissionController : MonoBehaviour{
	GameObject FlightEnv;

	public GlobalDist.GameDistribution gameDist;
	public bool enable = true;

	public string[] missionObjective;
	
	public int mySide = 1;

	public System.Collections.ArrayList primaryTarget_side_1_List = new ArrayList();
	public System.Collections.ArrayList primaryTarget_side_2_List = new ArrayList();

	public int side_1_primary_counter = 0;
	public int side_2_primary_counter = 0;

	bool run_once = false;
	public bool testMissionConclude = false;	

	void Awake(){
		// Awake runs before Start, so a mismatched distribution is caught before any timer is
		// scheduled.
		if(this.gameDist != GlobalDist.gameDist){
			enable = false;
		}
	}
	
	void Start () {
	
		if(!enable)
			return;
		
		FlightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
		InvokeRepeating("SlowUpdate1",0f, 2f);
		// SlowUpdate2 first runs at 60 s, long after SlowUpdate1's first scan at 0 s, so the lists
		// are filled before any empty-list check can end the mission.
		InvokeRepeating("SlowUpdate2",60f, 2f);
		Invoke("DisplayMissionObjective", 2f);
	}

	void MissionSuccess () {
		
		if(!enable)
			return;
		
		
		String[] s = new String[] { "Main Objective Accomplished!", "Return to base."};
		SendMessageUpwards("showTexts", s);
		
		// SlowUpdate2 sends MissionSuccess both upwards and by broadcast, and each reaches this
		// object, so this runs twice in one pass; Destroy waits until the end of the frame, so
		// run_once is what keeps my_victories at one increment.
		if(!run_once){
			run_once = true;
			GlobalGameSession.my_victories++;
		}
		
		MissionConclude();
		
	}
	
	void MissionFailed () {
		
		if(!enable)
			return;
		
		String[] s = new String[] { "Main Objective Failed!", "Return to base." };
		SendMessageUpwards("showTexts", s);
		
		MissionConclude();
	}
	
	void MissionConclude () {
		
		Destroy(this.gameObject);
		
	}
	
	void DisplayMissionObjective () {
		if(!enable)
			return;
			
		FlightEnv.BroadcastMessage("showTexts", missionObjective);
	}
	
	private void FindPrimartTarget(String targetTag){
		
		// Membership comes only from each ObjectInfo's myObjectiveType; an object with neither
		// primary type is added to no list.
		ObjectInfo[] primaryTargetList = FindObjectsOfType(typeof(ObjectInfo)) as ObjectInfo[];
		
		foreach (ObjectInfo i in primaryTargetList) {
			if(i.myObjectiveType == ObjectInfo.ObjectiveType.PrimarySide1){
					primaryTarget_side_1_List.Add(i);
			}
			
			if(i.myObjectiveType == ObjectInfo.ObjectiveType.PrimarySide2){
					primaryTarget_side_2_List.Add(i);
			}
		}
		
		
		
	}
	
	void SlowUpdate1 () {
		
		if(!enable)
			return;
		
		// Clearing before each rescan lets destroyed targets drop out; without it the lists would
		// only grow and never reach zero.
		primaryTarget_side_1_List.Clear();
		primaryTarget_side_2_List.Clear();
		FindPrimartTarget(String.Empty);
		
		side_1_primary_counter = primaryTarget_side_1_List.Count;
		side_2_primary_counter = primaryTarget_side_2_List.Count;
	
	}
	
	void SlowUpdate2 () {
		
		if(!enable)
			return;
		
		// Side 1 is tested first, so if both lists are empty in the same pass, mySide 2 succeeds
		// and mySide 1 fails.
		if(primaryTarget_side_1_List.Count == 0){
			
			if(mySide == 2){
				SendMessageUpwards("MissionSuccess", SendMessageOptions.RequireReceiver);
				BroadcastMessage("MissionSuccess", SendMessageOptions.RequireReceiver);
			}
			else{
				SendMessageUpwards("MissionFailed", SendMessageOptions.RequireReceiver);
				BroadcastMessage("MissionFailed", SendMessageOptions.RequireReceiver);
			}
			
			return;
		}
		
		if(primaryTarget_side_2_List.Count == 0){
			
			if(mySide == 1){
				SendMessageUpwards("MissionSuccess", SendMessageOptions.RequireReceiver);
				BroadcastMessage("MissionSuccess", SendMessageOptions.RequireReceiver);
			}
			else{
				SendMessageUpwards("MissionFailed", SendMessageOptions.RequireReceiver);
				BroadcastMessage("MissionFailed", SendMessageOptions.RequireReceiver);
			}
			
			return;
		}

		
	}
}
