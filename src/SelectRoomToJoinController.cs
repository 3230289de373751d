/*
 * Room-selection button handlers that pass each click on as a broadcast message to the object
 * tagged FlightEnvironment.
 */
using UnityEngine;

public class SelectRoomToJoinController : MonoBehaviour {

	private GameObject flightEnv;

	void Start()
	{
		// Each button handler relies on this lookup having found the tagged object.
		flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}

	public void btnNewRoom()
	{
		flightEnv.BroadcastMessage("CreateNewRoom");
	}

	public void btnExit()
	{
		flightEnv.BroadcastMessage("GameStop");
	}

	public void btnRefresh()
	{
		flightEnv.BroadcastMessage("RefreshRoomList");
	}
}
