/*
 * Raises and lowers the landing gear, keeping the animation, wheel brakes, sound, gear button
 * color and message listeners in step. A gear tap is refused with a warning if the gear is up and
 * forward airspeed is at least 150, so the gear cannot be lowered that fast. ToggleGear is a
 * coroutine that holds inprogress for gearAnimationClipLen / animationSpeed seconds (10 / 3 ≈ 3.3
 * by default) and ignores toggles until it clears. The button shows green when down, yellow while
 * moving and red when up.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SimLandingGear : MonoBehaviour
{
	/// <summary>
	/// Changes only after the animation finishes, while gearDown flips as soon as a move starts.
	/// </summary>
	public bool isGearDown = true;

	public AnimationMixer animationMixer;

	public float animationSpeed = 3f;

	public float gearAnimationClipLen = 10f;

	private bool gearDown = true;

	public AudioSource gearSoundSource;

	public AudioClip gearUpClip;

	public AudioClip gearDownClip;

	public GameObject[] gearGOs;

	/// <summary>
	/// Airspeed at or above this value blocks lowering the gear.
	/// </summary>
	private float maxLandingGearSpeed = 150f;

	public bool isAI;

	public SimAircraftHookControl simAircraftHook;

	private Image tapGearImage;

	private StatTextManager statsText;

	public bool inprogress;

	private void SetAIAircraft()
	{
		isAI = true;
	}

	private void Start()
	{
		// AI aircraft skip this, so statsText and tapGearImage stay null and every later use of
		// them is guarded.
		if (!isAI)
		{
			statsText = UnityEngine.Object.FindObjectOfType<StatTextManager>();
			UnityEngine.Object.FindObjectOfType<AdvancedTouchControlController>().goLandingGear = base.gameObject;
			UnityEngine.Object.FindObjectOfType<AdvancedTouchControlController>().EnableTapLandingGear(true);
			tapGearImage = UnityEngine.Object.FindObjectOfType<AdvancedTouchControlController>().buttonGear.GetComponent<Image>();
			tapGearImage.color = Color.green;
		}
	}

	private void TouchTap(string source)
	{
		if (source == "tapGear")
		{
			if (animationMixer.aircraft.fwdAirspeed >= maxLandingGearSpeed && !gearDown)
			{
				if (!GlobalNetwork.isNoHUD && !isAI && (bool)statsText)
				{
					statsText.AddText("Exceed undercarriage speed.");
				}
			}
			else
			{
				// This broadcast reaches ToggleGear, which Unity runs as a coroutine because it
				// returns IEnumerator.
				BroadcastMessage("ToggleGear");
			}
		}
	}

	public IEnumerator ToggleGear()
	{
		if (!isAI)
		{
			// Shakes the camera on every toggle attempt, even one that inprogress will refuse.
			Camera.main.BroadcastMessage("ShakeCameraIn3Second", 0.001f, SendMessageOptions.DontRequireReceiver);
		}
		if (gearDown && !inprogress)
		{
			inprogress = true;
			animationMixer.GearUp(gearUp: true, animationSpeed);
			SendMessageUpwards("LandingGearUp", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("LandingGearUp", SendMessageOptions.DontRequireReceiver);
			if ((bool)statsText)
			{
				statsText.AddText("Landing gear up");
			}
			gearDown = false;
			if ((bool)gearSoundSource)
			{
				gearSoundSource.PlayOneShot(gearUpClip);
			}
			if ((bool)tapGearImage)
			{
				tapGearImage.color = Color.yellow;
			}
			yield return new WaitForSeconds(gearAnimationClipLen / animationSpeed);
			GameObject[] array = gearGOs;
			// Retracted wheels get a large brake torque; lowering resets it to 0 before the
			// animation starts.
			foreach (GameObject gameObject in array)
			{
				WheelCollider wheelCollider = gameObject.GetComponent<WheelCollider>();
				wheelCollider.brakeTorque = 100000f;
			}
			if ((bool)tapGearImage)
			{
				tapGearImage.color = Color.red;
			}
			inprogress = false;
			// Raising the gear also retracts a lowered arrestor hook.
			if ((bool)simAircraftHook && simAircraftHook.hookDown)
			{
				simAircraftHook.BroadcastMessage("ToggleHook");
			}
			isGearDown = false;
		}
		else if (!gearDown && !inprogress)
		{
			inprogress = true;
			animationMixer.GearUp(gearUp: false, animationSpeed);
			SendMessageUpwards("LandingGearDown", SendMessageOptions.DontRequireReceiver);
			BroadcastMessage("LandingGearDown");
			if ((bool)statsText)
			{
				statsText.AddText("Landing gear down");
			}
			gearDown = true;
			if ((bool)gearSoundSource)
			{
				gearSoundSource.PlayOneShot(gearDownClip);
			}
			GameObject[] array2 = gearGOs;
			foreach (GameObject gameObject2 in array2)
			{
				WheelCollider wheelCollider2 = gameObject2.GetComponent<WheelCollider>();
				wheelCollider2.brakeTorque = 0f;
			}
			if ((bool)tapGearImage)
			{
				tapGearImage.color = Color.yellow;
			}
			yield return new WaitForSeconds(gearAnimationClipLen / animationSpeed);
			if ((bool)tapGearImage)
			{
				tapGearImage.color = Color.green;
			}
			inprogress = false;
			isGearDown = true;
		}
	}

	/// <summary>
	/// Re-sends the current gear position upward without animating, so parents can match its state.
	/// </summary>
	private void InitialStateSync()
	{
		if (gearDown)
		{
			SendMessageUpwards("LandingGearDown", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessageUpwards("LandingGearUp", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Disables every gear object but leaves gearDown and isGearDown unchanged.
	/// </summary>
	private void LandingGearFailed()
	{
		Debug.Log("Landing Gear Failed");
		GameObject[] array = gearGOs;
		foreach (GameObject gameObject in array)
		{
			if ((bool)gameObject)
			{
				gameObject.SetActive(value: false);
			}
		}
	}
}
