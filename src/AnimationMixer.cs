using UnityEngine;

/// <summary>
/// Plays the aircraft's legacy animation clips: gear, hook, bomb bay, canopy, airbrake, spoilers
/// and swing wings run forward or backward and hold at either end (as SimCarrierAniMixer's doors);
/// the control surfaces and the swing wings are posed from the pilot's inputs and the airspeed.
/// Clip time 0 is gear down, hook up, bay/canopy closed, airbrake/spoilers retracted, wings spread.
/// </summary>
public class AnimationMixer : MonoBehaviour {

	public Animation anim;

	public SimAircraft aircraft;
	public SimAircraftControl aircraftControl;

	public string gearClip = "gear";
	public string hookClip = "hook";
	public string bombBayClip = "bombbay";
	public string canopyClip = "canopy";
	public string airbrakeClip = "airbrake";
	public string spoilersClip = "spoilers";
	public string swingWingsClip = "swingwings";
	public string aileronClip = "aileron";
	public string elevatorClip = "elevator";
	public string rudderClip = "rudder";

	public bool gearDown = true;
	public bool hookDown;
	public bool bombBayOpen;
	public bool canopyOpen;
	public bool airbrakeDeployed;
	public bool spoilersDeployed;

	// Pilot inputs as last seen, for the surfaces and the nose-wheel steering.
	public float inputAil;
	public float inputEle;
	public float inputRud;

	// Nose-wheel steering output: 1 steers with the rudder, 0 while locked (catapult).
	public float ouSteering = 1f;

	public bool hasSwingWings;
	public float swingWingsMinSpeed = 150f;
	public float swingWingsMaxSpeed = 250f;
	public float swingWingsSpeed = 0.25f;
	// 0 spread, 1 fully swept.
	public float swingWingsPos;

	private string[] toggleClips;

	void Awake () {
		if (anim == null) {
			anim = GetComponent<Animation> ();
		}
		toggleClips = new string[] {gearClip, hookClip, bombBayClip, canopyClip, airbrakeClip, spoilersClip};
		foreach (string clipName in toggleClips) {
			prepareAnimation (clipName);
		}
		prepareAnimation (swingWingsClip);
		prepareAnimation (aileronClip);
		prepareAnimation (elevatorClip);
		prepareAnimation (rudderClip);
	}

	void Update () {
		if (aircraftControl) {
			inputAil = aircraftControl.inputAil;
			inputEle = aircraftControl.inputEle;
			inputRud = aircraftControl.inputRud;
		}

		if (hasSwingWings && aircraft) {
			// The wings sweep back between the two airspeeds.
			float target = Mathf.Clamp01 ((aircraft.fwdAirspeed - swingWingsMinSpeed) / (swingWingsMaxSpeed - swingWingsMinSpeed));
			swingWingsPos = Mathf.Lerp (swingWingsPos, target, Time.deltaTime * swingWingsSpeed);
		}

		if (anim == null) {
			return;
		}

		// Surfaces sit at mid clip for zero input and run to either end at full input.
		setPose (aileronClip, (Mathf.Clamp (inputAil, -1f, 1f) + 1f) * 0.5f);
		setPose (elevatorClip, (Mathf.Clamp (inputEle, -1f, 1f) + 1f) * 0.5f);
		setPose (rudderClip, (Mathf.Clamp (inputRud, -1f, 1f) + 1f) * 0.5f);
		setPose (swingWingsClip, swingWingsPos);

		foreach (string clipName in toggleClips) {
			animationLimitControl (clipName);
		}
	}

	public void GearUp (bool gearUp, float animationSpeed) {
		gearDown = !gearUp;
		PlayAnimationToggle (gearClip, animationSpeed, !gearUp);
	}

	public void HookUp (bool hookDown, float animationSpeed) {
		this.hookDown = hookDown;
		PlayAnimationToggle (hookClip, animationSpeed, !hookDown);
	}

	public void BombBayOpen (bool open, int animationSpeed) {
		bombBayOpen = open;
		PlayAnimationToggle (bombBayClip, animationSpeed, !open);
	}

	public void CanopyOpenAni (bool open, float animationSpeed) {
		canopyOpen = open;
		PlayAnimationToggle (canopyClip, animationSpeed, !open);
	}

	public void AirbrakeDeploy (bool deploy, float animationSpeed) {
		airbrakeDeployed = deploy;
		PlayAnimationToggle (airbrakeClip, animationSpeed, !deploy);
	}

	public void SpoilersDeploy (bool deploy, float animationSpeed) {
		spoilersDeployed = deploy;
		PlayAnimationToggle (spoilersClip, animationSpeed, !deploy);
	}

	void EnableSteering () {
		ouSteering = 1f;
	}

	void DisableSteering () {
		ouSteering = 0f;
	}

	void PlayAnimationToggle (string clipName, float speed, bool reverse) {
		if (anim == null || anim [clipName] == null) {
			return;
		}
		if (reverse) {
			speed = -speed;
		}
		anim [clipName].speed = speed;
		anim.Blend (clipName);
	}

	void prepareAnimation (string clipName) {
		if (anim == null || anim [clipName] == null) {
			return;
		}
		anim [clipName].blendMode = AnimationBlendMode.Blend;
		anim.Blend (clipName);
		anim [clipName].speed = 0;
	}

	void setPose (string clipName, float fraction) {
		if (anim [clipName] == null) {
			return;
		}
		anim [clipName].speed = 0;
		anim [clipName].time = fraction * anim [clipName].length;
	}

	/// <summary>
	/// Stops a clip at 0 or at its length, so a part holds fully in or fully out.
	/// </summary>
	void animationLimitControl (string clipName) {
		if (anim [clipName] == null) {
			return;
		}
		if (anim [clipName].time < 0) {
			anim [clipName].speed = 0;
			anim [clipName].time = 0;
		}
		if (anim [clipName].time > anim [clipName].length) {
			anim [clipName].speed = 0;
			anim [clipName].time = anim [clipName].length;
		}
	}
}
