/*
 * Holds references to in-flight UI objects. Three seconds after start it disables the
 * CameraMover's camera if a gamepad is available. It hides the ready-for-takeoff prompt and starts
 * the launcher when that tap arrives. Each frame it looks up the Player-tagged object until one is
 * found.
 */
using UnityEngine;
using System.Collections;

public class InFlightPanelScript : MonoBehaviour {
	
	public Camera cameraUI;
	
	public PausePanelScript pausePanelScript;
	public GameObject FlightEnvironmentObject;
	
	public CameraMover cameraMover;

	public SimWinchLaunch winchLauncher;
	public GameObject ReadyForTakeoff;
	public GameObject RaceStart;
	
	public CameraManager camManager;
	
	public bool isPaused;
	public GameObject player;
	public bool autoPilotOn;
	public TouchReceiver touchThrottle;
	
	void Start () {
		Invoke("SlowStart",3f);
	}
	
	void SlowStart () {
		if(GamePadMainController.gamePadAvailable)
		{
			cameraMover.gameObject.GetComponent<Camera>().enabled = false;
		}
	}

	/// <summary>
	/// Receives tap messages by source name, and only "tapReadyForTakeoff" has an effect.
	/// StartLauncher is broadcast to every component under the flight environment object.
	/// </summary>
	IEnumerator  TouchTap(string source) {

		if(source == "tapReadyForTakeoff")
		{
			ReadyForTakeoff.SetActive(false);
			FlightEnvironmentObject.BroadcastMessage("StartLauncher");
		}
		yield return new WaitForSeconds(0f);
	}

	void Update () {
		// Because destroyed Unity objects compare equal to null, the lookup repeats every frame
		// until a new Player-tagged object exists.
		if(player==null)
		{
			player = GameObject.FindGameObjectWithTag("Player");
		}
	}

}
