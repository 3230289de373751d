/*
 * Runs a one-time mission action when an object tagged Aircraft enters its trigger, or when the
 * number of surviving objectGroup members falls to objectCountMinimum or below, checked every two
 * seconds. The action shows enableTarget and hides disableTarget, finding each by name if it is
 * unset. It then sends displayTexts to FlightEnvironment and deactivates this object.
 */
using UnityEngine;

public class TriggerController : MonoBehaviour {
	public enum TriggerConditions {Proximity,ObjectCount};
	public TriggerConditions triggerCondition;
	
	public string enableTargetName;
	public GameObject enableTarget;
	public string disableTargetName;
	public GameObject disableTarget;
	
	public GameObject[] objectGroup;
	public int objectCountMinimum;
	public int objectCount;
	
	public string[] displayTexts;
	
	GameObject flightEnv;
	
	public bool testTrigger;
	
	public enum MissionResult {Success,Failed,None};
	public MissionResult missionResult = MissionResult.None;
	
	public int nextMissionIndex = 1;
	
	/// <summary>
	/// The enable target starts hidden and the disable target shown, and the collider is made a trigger so that OnTriggerEnter fires.
	/// </summary>
	void Awake()
	{
		if (GetComponent<Collider>())
		{
			GetComponent<Collider>().isTrigger = true;
		}
		if (enableTarget)
		{
			enableTarget.SetActive(false);
		}
		if (disableTarget)
		{
			disableTarget.SetActive(true);
		}
	}
	
	void Start()
	{
		flightEnv = GameObject.Find("FlightEnvironment");
		
		if (triggerCondition == TriggerConditions.ObjectCount)
		{
			InvokeRepeating("CheckObjectCount",2f,2f);
		}
	}
	
	void CheckObjectCount()
	{
		int oc = 0;
		
		// Destroyed members compare equal to null, so oc counts survivors: with 5 objects, 3
		// destroyed and a minimum of 2, oc is 2 and the action fires.
		foreach (GameObject go in objectGroup)
		{
			if (go != null)
			{
				oc++;
			}
		}
		
		objectCount = oc;
		
		if (oc <= objectCountMinimum)
		{
			CancelInvoke("CheckObjectCount");
			
			TriggerAction();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Aircraft" && triggerCondition == TriggerConditions.Proximity)
		{
			TriggerAction();
		}
	}
	
	void TriggerAction()
	{
		// A Success result needs a player to exist; without one the whole action is skipped, and
		// in ObjectCount mode it is not retried because polling has already stopped.
		if (missionResult == MissionResult.Success)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player == null)
			{
				return;
			}

			GlobalGameSession.my_victories = 1;
		}
		
		if (enableTarget == null)
		{
			enableTarget = GameObject.Find(enableTargetName);
		}
		if (enableTarget)
		{
			enableTarget.SetActive(true);
		}
		if (disableTarget == null)
		{
			disableTarget = GameObject.Find(disableTargetName);
		}
		if (disableTarget)
		{
			disableTarget.SetActive(false);
		}
		
		if (displayTexts.Length > 0)
		{
			flightEnv.BroadcastMessage("showTexts",displayTexts);
		}
		
		gameObject.SetActive(false);
	}
}
