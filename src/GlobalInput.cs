/*
 * Keeps the control sensitivities in static fields shared across the game, and ties them to
 * sliders and invert toggles in the settings UI. A sensitivity's sign stores whether that axis is
 * inverted: the slider shows the magnitude and the toggle shows the sign. Values are loaded
 * whenever the component starts or is enabled and saved whenever it is disabled, so hiding the
 * settings panel saves the changes. Only the versioned elevator key decides whether saved values
 * are used at all.
 */
using UnityEngine;


public class GlobalInput : MonoBehaviour {
	
	public static float soundInsideDuct = 0.05f;
	public static bool isCanopyOpen = true;
	
	public static float heliStabConstant = 1;
	
	public static float jetEngineStartTimeFactor = 0.1f;
	
	public static float accelInputSense = 3f;
	public static float gyroInputSense = -0.025f;
	
	/// <summary>
	/// Appended to the elevator key only; changing it means existing saves are no longer found, and
	/// defaults load instead.
	/// </summary>
	public const int versionCode = 0;
	
	public static float inputAilSense = 1;
	public static float inputEleSense = 1;
	public static float inputRudSense = 1;
	public static float inputThrottleSense = 1;
	public static float inputHeadYawSense = 1;
	public static float inputHeadPitchSense = 1;
	public static float inputLookZoomSense = 1;
	public static bool easyFlightModel = false;
	
	public UnityEngine.UI.Slider rollSlider;
	public UnityEngine.UI.Slider pitchSlider;
	public UnityEngine.UI.Slider yawSlider;
	public UnityEngine.UI.Slider lookYawSlider;
	public UnityEngine.UI.Slider lookPitchSlider;

	public UnityEngine.UI.Toggle rollToggle;
	public UnityEngine.UI.Toggle pitchToggle;
	public UnityEngine.UI.Toggle yawToggle;
	public UnityEngine.UI.Toggle lookYawToggle;
	public UnityEngine.UI.Toggle lookPicthToggle;
	
	void Start () {
		LoadSettings();
	}
	/// <summary>
	/// On the first activation both Start and OnEnable run, so settings load twice.
	/// </summary>
	void OnEnable() {
		LoadSettings();
	}
	
	/// <summary>
	/// Disabling saves whatever the controls currently show.
	/// </summary>
	void OnDisable() {
		SaveSettings();
	}
	
	public void SetValue() {
		// An active toggle negates the slider value: slider 0.8 with the toggle on gives -0.8.
		inputAilSense = rollToggle.isOn ? -rollSlider.value : rollSlider.value;
		inputEleSense = pitchToggle.isOn ? -pitchSlider.value : pitchSlider.value;
		inputRudSense = yawToggle.isOn ? -yawSlider.value : yawSlider.value;
		
		inputHeadYawSense = lookYawToggle.isOn ? -lookYawSlider.value : lookYawSlider.value;
		inputHeadPitchSense = lookPicthToggle.isOn ? -lookPitchSlider.value : lookPitchSlider.value;
	}
	
	public void SaveSettings() {
		Debug.Log("Save Input Settings");

		
		SetValue();
		// Throttle and look-zoom sensitivity have no controls here, so their current static values
		// are saved unchanged.
		PlayerPrefs.SetFloat("inputAilSense", inputAilSense);
		PlayerPrefs.SetFloat("inputEleSense"+versionCode, inputEleSense);
		PlayerPrefs.SetFloat("inputRudSense", inputRudSense);
		PlayerPrefs.SetFloat("inputThrottleSense", inputThrottleSense);
		PlayerPrefs.SetFloat("inputHeadYawSense", inputHeadYawSense);
		PlayerPrefs.SetFloat("inputHeadPitchSense", inputHeadPitchSense);
		PlayerPrefs.SetFloat("inputLookZoomSense",inputLookZoomSense);
	}
	
	public void LoadSettings() {
		_LoadSettings();
		
		SetSliderToggleValue();
	}
	
	public static void _LoadSettings() {
		Debug.Log("Load Input Settings");
		// Only the elevator key's presence is checked; other missing keys load as zero.
		if(PlayerPrefs.HasKey("inputEleSense"+versionCode)){
			inputAilSense = PlayerPrefs.GetFloat("inputAilSense");
			inputEleSense = PlayerPrefs.GetFloat("inputEleSense"+versionCode);
			inputRudSense = PlayerPrefs.GetFloat("inputRudSense");

			inputThrottleSense = PlayerPrefs.GetFloat("inputThrottleSense");
			
			inputHeadYawSense = PlayerPrefs.GetFloat("inputHeadYawSense");
			inputHeadPitchSense = PlayerPrefs.GetFloat("inputHeadPitchSense");
			inputLookZoomSense = PlayerPrefs.GetFloat("inputLookZoomSense");
		} else {
			_LoadDefault();
		}
	}
	
	public void SetSliderToggleValue() {
		// This undoes SetValue's sign encoding: -0.8 shows as slider 0.8 with the toggle on.
		rollSlider.value = Mathf.Abs(inputAilSense);
		pitchSlider.value = Mathf.Abs(inputEleSense);
		yawSlider.value = Mathf.Abs(inputRudSense);
		
		lookYawSlider.value = Mathf.Abs(inputHeadYawSense);
		lookPitchSlider.value = Mathf.Abs(inputHeadPitchSense);
		
		rollToggle.isOn = inputAilSense < 0 ? true:false;
		pitchToggle.isOn = inputEleSense < 0 ? true:false;
		yawToggle.isOn = inputRudSense < 0 ? true:false;
		
		lookYawToggle.isOn = inputHeadYawSense < 0 ? true:false;
		lookPicthToggle.isOn = inputHeadPitchSense < 0 ? true:false;
	}
	
	public void LoadDefault() {
		// Defaults are not written to PlayerPrefs here; they are saved on the next disable.
		_LoadDefault();
		
		SetSliderToggleValue();
	}
	
	public static void _LoadDefault() {
		inputAilSense = 1;
		inputEleSense = 1;
		inputRudSense = 1;

		// Head-look axes default to half the sensitivity of the flight axes.
		inputHeadYawSense = 0.50f;
		inputHeadPitchSense = 0.50f;
		inputLookZoomSense = 1;
		
		inputThrottleSense=1;
	}
	
}
