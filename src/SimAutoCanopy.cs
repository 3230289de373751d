/*
 * Keeps an aircraft canopy open until ground speed, sampled once per second, passes a limit, then
 * closes it through the animation mixer and tells parent receivers. canopyOpen changes at once,
 * while isCanopyOpen and, for non-AI aircraft, the global flag change only after the close
 * animation time.
 */
using UnityEngine;

public class SimAutoCanopy : MonoBehaviour {

	public AnimationMixer aniMixer;
	public SimAircraft acf;
	public float aircraftGNDSpd;
	
	public bool canopyOpen = true;
	
	public float canopyLimitSpeed = 15.0f;
	public float canopyOpenCloseSpeed = 3.0f;
	
	public bool isAI;
	public bool isCanopyOpen = true;
	
	private void SetAIAircraft() {
		isAI = true;
	}
	
	void Start () {
		InvokeRepeating("SlowUpdate", 1.0f, 1.0f);
		
		canopyOpen = true;
		isCanopyOpen = true;
		
		if (!isAI) {
			GlobalInput.isCanopyOpen = true;
		}
		
		// Without an aircraft, a speed of -1 against a limit of 0 keeps OpenCanopy's speed check
		// passing.
		if (acf == null) {
			aircraftGNDSpd = -1.0f;
			canopyLimitSpeed = 0.0f;
		}
	}
	
	void SlowUpdate () {
		if (acf) {
			aircraftGNDSpd = acf.vFuseGndSpeed.magnitude;
			if (aircraftGNDSpd > canopyLimitSpeed) {
				CloseCanopy();
			}
		}
	}
	
	void OpenCanopy() {
		if (!canopyOpen && aircraftGNDSpd < canopyLimitSpeed) {
			canopyOpen = true;
			isCanopyOpen = true;
			
			if (!isAI) {
				GlobalInput.isCanopyOpen = true;
			}
			
			aniMixer.CanopyOpenAni(true, canopyOpenCloseSpeed);
			
			SendMessageUpwards("CanopyOpen", SendMessageOptions.DontRequireReceiver);
			
		}
	}
	
	void CloseCanopy() {
		
		if (canopyOpen) {
			
			// Delays clearing isCanopyOpen by the animation time, 3 seconds by default.
			Invoke("DelayCloseCanopy", canopyOpenCloseSpeed);
			canopyOpen = false;
			aniMixer.CanopyOpenAni(false, canopyOpenCloseSpeed);
			
			SendMessageUpwards("CanopyClose", SendMessageOptions.DontRequireReceiver);
			
		}
	}
	
	void DelayCloseCanopy() {
		isCanopyOpen = false;
		if (!isAI) {
			GlobalInput.isCanopyOpen = false;
		}
	}
	
	void InitialStateSync() {
		// Rebroadcasts the current state so receivers match it.
		if (canopyOpen) {
			SendMessageUpwards("CanopyOpen", SendMessageOptions.DontRequireReceiver);
		} else {
			SendMessageUpwards("CanopyClose", SendMessageOptions.DontRequireReceiver);			
		}
	}

}
