/*
 * Pulls a glider toward this winch with a force at the hook point along the winch-to-glider line,
 * starting two seconds after StartLauncher begins. The cable is released by broadcasting
 * ReleaseHook to the flight environment when the touch hook is tapped, when the cable angle drops
 * below 20°, or when the glider is 1000 m above the winch. ReleaseHook then notifies the glider
 * and clears the references.
 */
using UnityEngine;
using System.Collections;

public class SimWinchLaunch : MonoBehaviour {

	public GameObject FlightEnvironment;

	public Rigidbody glider;
	public Transform winchHook;


	public float angle;

	Transform t;

	public bool release = true;

	public float powerFactor = 0.4f;

	private float maxAltitude = 1000.0f;

	public TouchReceiver touchHookRelease;

	void Start(){
		t = transform;

		touchHookRelease = GameObject.FindGameObjectWithTag ("uiControlHook").GetComponent<TouchReceiver>();
		touchHookRelease.touchEventTarget = this.gameObject;

		FlightEnvironment = GameObject.FindGameObjectWithTag ("FlightEnvironment");

		// The hook button of the touch controls releases the cable.
		FindObjectOfType<AdvancedTouchControlController> ().goHook = gameObject;
		FindObjectOfType<AdvancedTouchControlController> ().EnableTapHook (true);
	}

	IEnumerator StartLauncher(){

		// release stays true during the delay, so FixedUpdate applies no pull and skips the angle
		// check.
		yield return new WaitForSeconds(2.0f);

		release = false;
	}

	void TouchTap(string source)
	{
		if (source == "hook" || source == "tapHook")
		{
			FlightEnvironment.BroadcastMessage("ReleaseHook");
		}
	}

	void FixedUpdate () {
	
		if (glider) {

			t.LookAt(glider.gameObject.transform);
			// For a glider ahead of the winch this is 90° minus the cable's elevation, so a
			// release below 20° happens once the cable is steeper than 70°.
			angle = - ContAngle(t.forward, Vector3.up, t.right);

			if((angle < 20.0f && !release) || (glider.position.y - t.position.y > maxAltitude)){
				FlightEnvironment.BroadcastMessage("ReleaseHook");
			}

			if(!release && winchHook != null){
				// t.forward is unit length, so powerFactor is the force magnitude; pulling along
				// −forward draws the glider toward the winch.
				Vector3 force = -t.forward * powerFactor;
				glider.AddForceAtPosition(force, winchHook.position);
			}

		}


	}

	void ReleaseHook() {
		if (glider) {
			glider.gameObject.BroadcastMessage ("hookReleased", true);
			glider = null;

			if (winchHook) {

				winchHook = null;

			}

			release = true;
		}
	}

	void GameRestart() {

		if (glider) {
			glider = null;
			
			if (winchHook) {
				
				winchHook = null;

			}

			release = true;

		}

	}

	float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir)
	{
		float angle = Vector3.Angle(fwd, targetDir);
		
		if (AngleDir(fwd, targetDir, upDir) == -1f)
		{
			return -angle;
		}
		return angle;
	}
	
	float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
		if (dir > 0f) {
			return 1f;
		} else if (dir < 0f) {
			return -1f;
		} else {
			return 0f;
		}
	}

}
