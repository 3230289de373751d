using UnityEngine;
using UnityEngine.UI;

/*********************************************
 * Control switch manager and GUI coordinator for Basic Advanced Control
 * works with @BasicNetPlayerController_AssignName() & various mode change
 * **************************************/
public class BasicTouchControlManager : MonoBehaviour {
	// control mode setting for airplane, vehicle and spectator
	public enum ControlMode {AIRCRAFT, STATIC_GUN, NONE, SPECTATOR, VEHICLE};
	public static ControlMode currentControlMode = ControlMode.AIRCRAFT;
	
	// enable spectator buttons to function
	public AdvancedTouchControlController advTouchControl;
	public GameObject flirScreen;
	
	public Button buttonRecorderResume;
	public Button buttonRecorderPause;
	
	// button to next player in network
	public Button buttonNextAircraft;
	public Button buttonNextGND;
	
	public Button buttonChat;
	
	// panel for air-to-air/land/sea targeting (+ - x DST x SPD)
	public GameObject panelBombSight;
	
	// control object to be invoked in spectator mode
	[HideInInspector]
	public GameObject goSpectator;
	
	public GameObject chatVik;
	
	public GameObject[] opticalSights; // [0] normal/hunter [1] tank

	// score
	public Text textSCORE;

	public Text textChat;
	
	// Use this for initialization
	void Awake () {
		// Touch controls start hidden until SetControlMode picks a mode.
		advTouchControl.gameObject.SetActive(false);
	} // Awake()

	void Start(){
		if(PhotonNetwork.offlineMode){
			buttonChat.gameObject.SetActive(false);
		}else{
			buttonChat.gameObject.SetActive(true);
		}

		//slow update
        InvokeRepeating("SlowUpdate", 2f, 2f);
	} // Start()
	
	public void SetControlMode(ControlMode controlMode){
		// Bomb sight and touch controls are hidden first, and each mode turns on only what it
		// needs.
		panelBombSight.SetActive(false);
		currentControlMode = controlMode;
		
		// active state for mobile control by default
		advTouchControl.gameObject.SetActive(false);
		
		if(controlMode==ControlMode.VEHICLE){
			advTouchControl.gameObject.SetActive(true);
			advTouchControl.InitVehicleMode();
			// Ground vehicle and gunner get half radar radius; vehicle also gets a tenth of the
			// zoom-out range.
			flirScreen.gameObject.SetActive(true);
			HUDHightLightScript.radarRadiusFactor = 0.5f;
			CameraFreeMode.zoomOutRange_Factor = 0.1f;
		}else
			
		if(controlMode==ControlMode.AIRCRAFT){
			buttonNextAircraft.gameObject.SetActive(false);
			buttonNextGND.gameObject.SetActive(false);
			advTouchControl.gameObject.SetActive(true);
			advTouchControl.InitAircraftControlMode();
			flirScreen.gameObject.SetActive(true);
			HUDHightLightScript.radarRadiusFactor = 1f;
			CameraFreeMode.zoomOutRange_Factor = 1f;
		}else
			
		if(controlMode==ControlMode.STATIC_GUN){
			buttonNextAircraft.gameObject.SetActive(false);
			buttonNextGND.gameObject.SetActive(false);
			advTouchControl.gameObject.SetActive(true);
			advTouchControl.InitGunnerControlMode();
			flirScreen.gameObject.SetActive(true);
			HUDHightLightScript.radarRadiusFactor = 0.5f;
			CameraFreeMode.zoomOutRange_Factor = 1f;
		}else
			
		if(controlMode==ControlMode.NONE){
			buttonNextAircraft.gameObject.SetActive(false);
			buttonNextGND.gameObject.SetActive(false);
			advTouchControl.gameObject.SetActive(false);
			flirScreen.gameObject.SetActive(false);
			HUDHightLightScript.radarRadiusFactor = 1f;
		}else
			
		if(controlMode==ControlMode.SPECTATOR){
			buttonNextAircraft.gameObject.SetActive(true);
			buttonNextGND.gameObject.SetActive(true);
			advTouchControl.gameObject.SetActive(false);
			flirScreen.gameObject.SetActive(false);
			HUDHightLightScript.radarRadiusFactor = 1f;
			CameraFreeMode.zoomOutRange_Factor = 1f;
		}
	} // SetControlMode()
	
	// [ top, normal] -> [ next in spectator mode]
	public void ButtonViewNextPlayer(){
		if(goSpectator)
			goSpectator.BroadcastMessage("TouchTap","tapViewNextPlayer",SendMessageOptions.DontRequireReceiver);
	} // ButtonViewNextPlayer()
	public void ButtonViewPrevPlayer(){
		if(goSpectator)
			goSpectator.BroadcastMessage("TouchTap","tapViewPrevPlayer",SendMessageOptions.DontRequireReceiver);
	} // ButtonViewPrevPlayer()
	
	public void ButtonChat(){
		if(chatVik)
			chatVik.BroadcastMessage("TouchTap","tapChat",SendMessageOptions.DontRequireReceiver);
	} // ButtonChat()
	
	// debug only
	public void ActivateOpticalSight(int index){
		foreach(GameObject opticalSight in opticalSights)
			opticalSight.SetActive(false);

		// Index must be within opticalSights; 0 is normal, 1 is tank.
		opticalSights[index].SetActive(true);
	} // ActivateOpticalSight()
	
	void SlowUpdate () {
		textSCORE.text = GlobalGameSession.my_score.ToString();
	} // SlowUpdate()
} // class
