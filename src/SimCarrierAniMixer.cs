/*
 * Mixes carrier animations on one Animation component. Start blends the wave clip and, when
 * hasBlastDoors is set, adds both blast door clips frozen at speed 0. PlayAnimationToggle runs a
 * clip forward or backward, and FixedUpdate stops the door clips at either end of their length.
 * remoteSyncWaveNow sets the wave clip to a received time.
 */
using UnityEngine;

public class SimCarrierAniMixer : MonoBehaviour {
public bool hasBlastDoors = true;
	// Use this for initialization
	void Start () {
		
		if(hasBlastDoors){
			prepareAnimation("blast_door_3", AnimationBlendMode.Blend);
			prepareAnimation("blast_door_4", AnimationBlendMode.Blend);
		}
		
		GetComponent<Animation>().Blend("wave");
	}
	
	void OnPhotonPlayerConnected(){
		// The master tells a joining player the wave phase (RoomManagerNET.SyncWaveNow).
		if(PhotonNetwork.isMasterClient){
			// Sends the current wave clip time upward so the receiver can pass it on.
			SendMessageUpwards("SyncWaveNow", GetComponent<Animation>()["wave"].time);
		}
	}
	void remoteSyncWaveNow(float waveTime){
		GetComponent<Animation>()["wave"].time = waveTime;
	}

	
	void FixedUpdate(){
		if(hasBlastDoors){
			animationLimitControl("blast_door_3");
			animationLimitControl("blast_door_4");
		}
	}
	
	public void PlayAnimationToggle(string clipName, float speed, bool reverse){
		
		if(reverse){
			// A negative speed plays the clip backward. For example, ("blast_door_3", 1, true)
			// runs the door at -1 until animationLimitControl clamps it at time 0.
			speed = -speed;
		}
		
		GetComponent<Animation>()[clipName].speed = speed;
		GetComponent<Animation>().Blend(clipName);
		
	}
	
	void prepareAnimation(string animationName, AnimationBlendMode blend){
		GetComponent<Animation>()[animationName].blendMode = blend;
		GetComponent<Animation>().Blend(animationName);
		// Speed 0 holds the door at its start until PlayAnimationToggle sets a speed.
		GetComponent<Animation>()[animationName].speed = 0;
		
	}
	
	void animationLimitControl(string clipName){
		// Clamps time to 0..length and zeroes speed, so a door stops at the end it reached instead
		// of running past it.
		if( GetComponent<Animation>()[clipName].time < 0 ){
			GetComponent<Animation>()[clipName].speed = 0;
			GetComponent<Animation>()[clipName].time = 0;
		}
		
		if( GetComponent<Animation>()[clipName].time > GetComponent<Animation>()[clipName].length){
			GetComponent<Animation>()[clipName].speed = 0;
			GetComponent<Animation>()[clipName].time = GetComponent<Animation>()[clipName].length;
		}
	}
}
