/*
 * On the master client, accepts objects entering this trigger that have both the configured layer
 * and tag. After five seconds it broadcasts the configured callback name, with the object, to the
 * FlightEnvironment-tagged object found at Start.
 */
using UnityEngine;
using System.Collections;

public class ReceiveCenter : MonoBehaviour {

	 GameObject flightEnv;

	public int receiveLayer = 21;
	public string  receiveTag = "DownedPilot";
	float waitTime = 5f;

	public string flightEnvCallbackFunctionName = "PilotRescued";

	void Start()
	{
		flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}

	void OnTriggerEnter(Collider other)
	{	
		if(other.gameObject.layer==receiveLayer )
		{
			// Both layer and tag must match, and non-master clients ignore the entry entirely.
			if(PhotonNetwork.isMasterClient && other.gameObject.tag == this.receiveTag)
			{
				// BroadcastMessage reaches this object and its children, so ReceiveObject runs
				// here and on any child that defines it.
				BroadcastMessage("ReceiveObject", other.gameObject);
			}
		}
	}

	IEnumerator ReceiveObject(GameObject obj)
	{
		yield return new WaitForSeconds(waitTime);
		flightEnv.BroadcastMessage(this.flightEnvCallbackFunctionName, obj);
	}

}
