/*
 * Mirrors an aircraft's visible state. Gear up and down toggle the wheel colliders, the gear
 * models and the mixer's gear animation. The afterburner and hook methods switch the afterburner
 * object and the mixer's hook animation. UpdatePilotHeadRotation sets a clamped target that Update
 * eases the pilot head toward every frame.
 */
using UnityEngine;

public class StateObserverController : MonoBehaviour {
	
	public AnimationMixer animationMixer;
	
	public bool gearUp;
	public float gearAnimationSpeed = 2.5f;
	
	public GameObject goLandingGearUp;
	public GameObject goLandingGearUp1;
	public GameObject goLandingGearDown;
	public GameObject goLandingGearDown1;
	public GameObject goAfterBurner;

	// For WM
	public Transform tPilotHeadPivot;

	public Vector3 pilotHeadTargetRotation;
	public bool reverseHead;

	// Important for LandingGear On/Off
	public WheelCollider[] wheelColliders;
	
	void Start()
	{
		
	}

	/// <summary>
	/// Current head angles, which Update moves toward pilotHeadTargetRotation.
	/// </summary>
	private float x;
	private float y;

	void LandingGearDown()
	{
		// Wheel colliders are active only while the gear is down, so the wheels touch ground only
		// then; null entries are skipped.
		foreach(WheelCollider wc in wheelColliders)
		{
			if(wc)
				wc.gameObject.SetActive(true);
		}
		
		gearUp = false;
		if(goLandingGearUp)
			goLandingGearUp.SetActive(false);
		if(goLandingGearUp1)
			goLandingGearUp1.SetActive(false);
		if(goLandingGearDown)
			goLandingGearDown.SetActive(true);
		if(goLandingGearDown1)
			goLandingGearDown1.SetActive(true);
		if(animationMixer)
			animationMixer.GearUp(false,gearAnimationSpeed);		
	}

	void LandingGearUp()
	{
		foreach(WheelCollider wc in wheelColliders)
		{
			if(wc)
				wc.gameObject.SetActive(false);
		}
		
		gearUp = true;
		if(goLandingGearUp)
			goLandingGearUp.SetActive(true);
		if(goLandingGearUp1)
			goLandingGearUp1.SetActive(true);
		if(goLandingGearDown)
			goLandingGearDown.SetActive(false);
		if(goLandingGearDown1)
			goLandingGearDown1.SetActive(false);
		if(animationMixer)
			animationMixer.GearUp(true,gearAnimationSpeed);		
	}

	void AfterburnON()
	{
		if(goAfterBurner)
			goAfterBurner.SetActive(true);
	}

	void AfterburnOFF()
	{
		if(goAfterBurner)
			goAfterBurner.SetActive(false);
	}

	void RemoteHookUp(float animationSpeed)
	{
		// RemoteHookUp passes false to HookUp and RemoteHookDown passes true.
		if(animationMixer)
			animationMixer.HookUp(false,animationSpeed);
	}		

	void RemoteHookDown(float animationSpeed)
	{
		if(animationMixer)
			animationMixer.HookUp(true,animationSpeed);		
	}
	
	void UpdatePilotHeadRotation(Vector2 headRotation)
	{
		// Pitch is clamped to ±45 degrees and yaw to ±90; for example, (60, -120) becomes (45,
		// -90), and with reverseHead the yaw then becomes 90.
		float xHeadRotation = Mathf.Max(Mathf.Min(headRotation.x, 45f), -45f);
		float yHeadRotation = Mathf.Max(Mathf.Min(headRotation.y, 90f), -90f);
		if(reverseHead)
			pilotHeadTargetRotation = new Vector3(xHeadRotation, 180f + yHeadRotation, 0);
		else
			pilotHeadTargetRotation = new Vector3(xHeadRotation, yHeadRotation, 0);
	}

	void Update()
	{
		// World Multiplayer Control
		if(tPilotHeadPivot != null)
		{
			// Each frame x and y cover Time.deltaTime*4 of the remaining gap, about 1/15 at 60
			// fps, so the head eases rather than snaps.
			x = Mathf.Lerp(x, pilotHeadTargetRotation.x, Time.deltaTime * 4f);
			y = Mathf.Lerp(y, pilotHeadTargetRotation.y, Time.deltaTime * 4f);
			tPilotHeadPivot.localEulerAngles = new Vector3(x, y, 0);
		}
	}
	
}
