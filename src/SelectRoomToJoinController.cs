using UnityEngine;

public class SelectRoomToJoinController : MonoBehaviour {

	private GameObject flightEnv;

	void Start()
	{
		// An object tagged FlightEnvironment must exist at Start, because every button broadcasts
		// to it.
		flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}

	void btnNewRoom()
	{
		flightEnv.BroadcastMessage("CreateNewRoom");
	}

	void btnExit()
	{
		flightEnv.BroadcastMessage("GameStop");
	}

	void btnRefresh()
	{
		flightEnv.BroadcastMessage("RefreshRoomList");
	}
}
