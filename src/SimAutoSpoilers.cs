/*
 * Deploys spoilers, checked once per second, while throttle is below 0.1 or X is held, and
 * retracts them otherwise, setting each listed airfoil's spoiler constant to 0.25 or 0 and driving
 * the mixer animation.
 */
using UnityEngine;
 
public class SimAutoSpoilers : MonoBehaviour {
	public AnimationMixer animationMixer;
	
	public SimAircraftControl aircraftControl;
	
	public SimAirfoil[] airfoils;
	
	public bool isSwingWingsSpoiler;
	
	private float animationSpeed = 5.0f;
	
	private float throttleMinActivate = 0.1f;
	
	
	private float spoilerConstant = 0.25f;
	
	void Start () {
		// Retracts three seconds in, after SlowUpdate has run twice.
		Invoke("SlowStart", 3.0f);
		InvokeRepeating("SlowUpdate", 1.0f, 1.0f);
	}
	
	void SlowStart () {
		retractSpoilers();
	}
	
	void SlowUpdate () {
		if (aircraftControl.inputThrottle < throttleMinActivate || Input.GetKey (KeyCode.X)) {
			// Swing-wing spoilers stay retracted once the wing position reaches 0.25.
			if (isSwingWingsSpoiler && animationMixer.swingWingsPos >= 0.25f ) {
				retractSpoilers();			
			} else {
				deploySpoilers();			
			}
		} else {
			retractSpoilers();
		}
	}
	
	void deploySpoilers() {
		if (animationMixer) {
			animationMixer.SpoilersDeploy(true, animationSpeed);
		}
		
		foreach (SimAirfoil myAirfoil in airfoils) {
			myAirfoil.spoiler_constant = spoilerConstant;
		}
	}
	
	void retractSpoilers() {
		if (animationMixer) {
			animationMixer.SpoilersDeploy (false, animationSpeed);
		}
		
		foreach (SimAirfoil myAirfoil in airfoils) {
			myAirfoil.spoiler_constant = 0.0f;
		}
	}
}
