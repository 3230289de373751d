/*
 * Runs a spectator camera that cycles through players. One second after start it removes other
 * camera pivot objects and registers itself with the touch manager. After that it rebuilds the
 * list of owned objects every three seconds, leaving out layer 17. Taps step forward or back
 * through the list, retarget the follow camera and copy per-target zoom limits. Each switch mutes
 * audio, then raises it in steps back to the level read in Awake.
 */
using UnityEngine;
using System.Collections;

public class SpectatorController : MonoBehaviour {
	public GlobalDist.GameDistribution gameDist;
	public SmoothFollowCS smoothFollow;
	public CameraMountZoomPan mountZoomPan;
	public int index = 0;
	/// <summary>
	/// Rebuilt in place every three seconds, so the same index may point at a different object
	/// after a rebuild.
	/// </summary>
	public ArrayList playerList = new ArrayList();

	bool first = true;

	CameraMountScript camMount;

	float ASL;
	float originalVolume;
    public float convFactor = 1.0f;
    public string unitALT = "m";

	void Awake() {
		originalVolume = AudioListener.volume;
	}

	// Use this for initialization
	void Start () {
		Invoke("SlowStart", 1f);

		FindObjectOfType<CameraManager>().ActiveCamera(1);
	}

	void SlowStart() {
		AudioListener.pause = false;
		Global.tailCamMountDelayMode(true);	//Some aircraft setting slow down camMount movement.

		GameObject[] allCamPivots = GameObject.FindGameObjectsWithTag("CamPivot1");
		foreach (GameObject camPivot in allCamPivots) {
			// Pivots with the same name as this object survive, so its own pivot is kept.
			if (camPivot.name != gameObject.name)
				Destroy(camPivot);
		}

		allCamPivots = GameObject.FindGameObjectsWithTag("CamPivot2");
		foreach (GameObject camPivot in allCamPivots) {
			if (camPivot.name != gameObject.name)
				Destroy(camPivot);
		}

		allCamPivots = GameObject.FindGameObjectsWithTag("CamPivot3");
		foreach (GameObject camPivot in allCamPivots) {
			if (camPivot.name != gameObject.name)
				Destroy(camPivot);
		}

		FindObjectOfType<BasicTouchControlManager>().goSpectator = gameObject;
		InvokeRepeating("SlowUpdate", 0f, 3f);
	} //SlowStart()

	void SlowUpdate() {
		OwnerInfo[]allOwners = FindObjectsOfType<OwnerInfo>();
		// Create ArrayList to contain all the pilot and gunners
		playerList.Clear();
		foreach (OwnerInfo ownerInfo in allOwners) {
			if (ownerInfo.gameObject.layer != 17)
				playerList.Add(ownerInfo.gameObject);
		}

		// The first rebuild jumps straight to a target; index goes from 0 to 1, so with two or
		// more entries the second one is shown first.
		if (first) {
			first = false;
			viewGO(playerList, true);
		}
	} //SlowUpdate()

	void TouchTap (string source) {
		if (source == "tapViewNextPlayer")
			viewGO(playerList, true);

		if (source == "tapViewPrevPlayer")
			viewGO(playerList, false);
	}

	void viewGO(ArrayList goList, bool isForward) {
		if (goList.Count > 0) {
			FloatingOrigin.isActive = false;
			if (isForward) index++; else index--;
			// The index wraps: with Count 3, stepping forward from 2 gives 0, and stepping back
			// from 0 gives 2.
			if (index < 0) index = goList.Count - 1;
			if (index >= goList.Count) index = 0;
			GameObject targetGO = (GameObject)goList[index];
			// A destroyed entry fails this check, and the camera stays on its old target for this
			// tap.
			if (targetGO) {
				// A fade still running from an earlier switch is cancelled so two fades don't
				// stack.
				if (IsInvoking("ReEnableAudio")) CancelInvoke("ReEnableAudio");
				AudioListener.volume = 0f;

				smoothFollow.targetTag = targetGO.tag;
				smoothFollow.target = targetGO.transform;

				mountZoomPan.ref_for_spect_mode = smoothFollow.target;


				ZoomInfo zoomInfo = targetGO.GetComponent<ZoomInfo>();
				if (zoomInfo) {
					mountZoomPan.defaultScale = zoomInfo.defaultZoom;
					mountZoomPan.maxScale = zoomInfo.maxZoomOut;
					mountZoomPan.minScale = zoomInfo.maxZoomIn;

					BroadcastMessage("ResetZoomPan");
				}
				else {
					// Targets without ZoomInfo get fixed limits, and ResetZoomPan is not broadcast
					// for them.
					mountZoomPan.defaultScale = 5f;
					mountZoomPan.maxScale = 60f;
					mountZoomPan.minScale = 2.5f;
				}

				// Volume climbs 0.1 every 0.1 s, so reaching an original volume of 1 takes about
				// ten steps, roughly one second.
				InvokeRepeating("ReEnableAudio", 0f, 0.1f);
			}
		// FloatingOrigin is switched back on whenever the list was non-empty, even if the target
		// was gone.
		FloatingOrigin.isActive = true;
		}
	} //viewGO()

	void ReEnableAudio() {
		AudioListener.volume += 0.1f;
		if (AudioListener.volume >= originalVolume) CancelInvoke("ReEnableAudio");
	}

	void OnDestroy() {
		Global.tailCamMountDelayMode(true);

        Utils.ReleaseGUIbutton("uiControlViewAircraft");
        Utils.ReleaseGUIbutton("uiControlViewGround");
	}
}
