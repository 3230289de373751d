/*
 * Holds the game's graphics options in static fields that other code reads, and moves them between
 * the settings UI, PlayerPrefs and a set of view distances derived from them. Start flags
 * low-memory devices, then loads the saved values and shows them on the controls. SaveSettings
 * reads the controls, writes PlayerPrefs, sets the camera's default field of view, and reloads, so
 * the distances and quality level are applied again. _LoadSettings scales every distance range by
 * visibility, tells each CameraLayerCulling in the scene to reapply, and then sets the quality
 * level.
 */
using UnityEngine;

public class GlobalGraphics : MonoBehaviour {
	
	public static bool isLowMemoryDevice;
	public static string settingRev = "_2";
	public static int chatTextSize = 20;
	public static int realtimeShadow = 1;
	public static int isRenderCloud;
	public static int qualityLevel;
	public static int simplifyGraphic;

	public static float visibility = 0.5f;
	public static float fieldOfView = 0.5f;
	public static float BackgroundMaxDistance = 15000;
	public static float FarMaxDistance = 7500;
	public static float MiddleMaxDistance = 4000;
	public static float CloseMaxDistance = 1000;
	public static float VeryCloseMaxDistance = 500;
	public static float SuperCloseMaxDistance = 265;
	
	public static float TerrainLOD0MaxDistance = 10000;
	public static float TerrainLOD1MaxDistance = 20000;
	public static float TerrainLOD2MaxDistance = 60000;
	public static float TerrainLOD3MaxDistance = 80000;
	
	public static float ThermalVisualDistance = 10000;
	
	public UnityEngine.UI.Slider visibilitySlider;
	public UnityEngine.UI.Slider fovSlider;
	public UnityEngine.UI.Slider qualitySlider;
	public UnityEngine.UI.Toggle realtimeShadowToggle;
	public UnityEngine.UI.Toggle volumetricCloudToggle;
	public UnityEngine.UI.Toggle simplifyGraphicsToggle;

	void Start() {
		// systemMemorySize is in megabytes, so 512 MB or less counts as a low-memory device.
		if (SystemInfo.systemMemorySize <= 512)
			isLowMemoryDevice = true;
		else
			isLowMemoryDevice = false;
		
		LoadSettings();
	}
	
	public void SetValue() {
		// The floors keep the distances from shrinking too far: a slider at 0.1 still gives
		// visibility 0.25, which makes BackgroundMaxDistance 3750.
		visibility = Mathf.Max(visibilitySlider.value, 0.25f);
		fieldOfView = Mathf.Max(fovSlider.value, 0.1f);
		// The quality slider value is rounded to the nearest whole quality index.
		qualityLevel = Mathf.RoundToInt(qualitySlider.value);
		realtimeShadow = realtimeShadowToggle.isOn ? 1:0;
		isRenderCloud = volumetricCloudToggle.isOn ? 1:0;
		simplifyGraphic = simplifyGraphicsToggle.isOn ? 1:0;
	}
	
	public void SaveSettings() {
		// Reads the controls first so that what gets saved matches what the user currently sees.
		SetValue();
		
		PlayerPrefs.SetFloat("visibility" + settingRev, visibility);
		PlayerPrefs.SetFloat("fieldOfView", fieldOfView);
		PlayerPrefs.SetInt("realtimeShadow", realtimeShadow);
		PlayerPrefs.SetInt("isRenderCloud", isRenderCloud);
		PlayerPrefs.SetInt("qualityLevel", qualityLevel);
		PlayerPrefs.SetInt("simplifyGraphic", simplifyGraphic);
		
		// The stored fraction becomes degrees, so the default 0.65 gives 65.
		CameraZoomController.defaultFOV = fieldOfView * 100f;
		
		// Reloads the values just written so the distances are recomputed and the quality level is
		// applied straight away.
		_LoadSettings();

		RearViewMirrorTurnOnOff rearViewMirror = GameObject.FindObjectOfType<RearViewMirrorTurnOnOff>();
		if(rearViewMirror) {
			// Broadcasts to the mirror and its children; DontRequireReceiver stops an error if
			// nothing handles the message.
			rearViewMirror.BroadcastMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void LoadSettings() {
		_LoadSettings();
		
		SetSliderToggleValue();
	}
	
	public static void _LoadSettings() {
		// Saved values load only when the visibility key exists. The remaining keys are then read
		// without checks, so a missing key yields PlayerPrefs' zero default.
		if(PlayerPrefs.HasKey("visibility" + settingRev)){
			visibility = PlayerPrefs.GetFloat("visibility" + settingRev);
			
			fieldOfView = PlayerPrefs.GetFloat("fieldOfView");
			realtimeShadow = PlayerPrefs.GetInt("realtimeShadow");
			isRenderCloud = PlayerPrefs.GetInt("isRenderCloud");
			qualityLevel = PlayerPrefs.GetInt("qualityLevel");
			simplifyGraphic = PlayerPrefs.GetInt("simplifyGraphic");
		} else {
			_LoadDefault();
		}

		// Each range is its base length times visibility; at the default 0.75 this gives 11250,
		// 5625, 1875, 750, 375 and 198.75.
		BackgroundMaxDistance = 15000 * visibility;
		FarMaxDistance = 7500 * visibility;
		MiddleMaxDistance = 2500 * visibility;
		CloseMaxDistance = 1000 * visibility;
		VeryCloseMaxDistance = 500 * visibility;
		SuperCloseMaxDistance = 265 * visibility;
		
		// At visibility 0.75 the terrain LOD limits become 7500, 15000, 45000 and 60000.
		TerrainLOD0MaxDistance = 10000f * visibility;
		TerrainLOD1MaxDistance = 20000f * visibility;
		TerrainLOD2MaxDistance = 60000f * visibility;
		TerrainLOD3MaxDistance = 80000f * visibility;
		
		// Runs after the distances are recomputed, so ApplyDistSettings on each instance is called
		// with the new values already in place.
		CameraLayerCulling[] culling = GameObject.FindObjectsOfType<CameraLayerCulling>();
		foreach( CameraLayerCulling cull in culling){
			cull.ApplyDistSettings();
		}
		
		// Passing true also applies the expensive quality changes, such as anti-aliasing.
		QualitySettings.SetQualityLevel(qualityLevel, true);
		
	}

	public void SetSliderToggleValue() {
		visibilitySlider.value = visibility;
		fovSlider.value = fieldOfView;
		qualitySlider.value = qualityLevel;
		// Any stored value above zero turns the matching toggle on.
		realtimeShadowToggle.isOn = realtimeShadow > 0 ? true:false;
		volumetricCloudToggle.isOn = isRenderCloud > 0 ? true:false;
		simplifyGraphicsToggle.isOn = simplifyGraphic > 0 ? true:false;
	}
	
	/// <summary>
	/// Only resets the statics and the controls; nothing is saved or applied until SaveSettings
	/// runs.
	/// </summary>
	public void LoadDefault() {
		_LoadDefault();
		
		SetSliderToggleValue();
	}
	
	public void DisplayRequireToQuitGamePlay() {
		// Does nothing unless the loaded scene's name contains "MainGamePlay". The text message is
		// sent before the OK box is shown.
		if( !Application.loadedLevelName.Contains("MainGamePlay") ) return;
		
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "This option is only affected on the next gameplay!");
		SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
	}
	
	public static void _LoadDefault() {
		visibility = 0.75f;
		fieldOfView = 0.65f;
		realtimeShadow = 0;
		isRenderCloud = 1;
		qualityLevel = 2;
		simplifyGraphic = 0;
	}
	
}
