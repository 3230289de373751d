/*
 * Runs a scope camera that tapViewScope toggles on and off. Turning it on swaps the main camera
 * for this one, shows the bomb sight panel, hides the gunner reticle and gives the gunners back
 * the yaw sense that Start saved. Turning it off reverses each step and zeroes that yaw sense
 * again. While the scope is on, Update shuts it off when the camera manager's index changes. It
 * also sets the field of view from the previous camera and aims at the bombardier's aim spot.
 * OnEnable, OnDisable and OnDestroy show and hide the scope button.
 */
using UnityEngine;

public class TeleScopeManager : MonoBehaviour {
	public bool act;
	public int opticalSight_index ;

	public float max_scope_FOV = 40f;

	CameraManager camMan;
	Transform t;
	BasicTouchControlManager basicTouch;
	AdvancedTouchControlController advTouch;

	public PlayableGunnerManager aimTrimmingGunner;
	public PlayableGunnerManager aimTrimmingGunner2;
	public PlayerBombardierComputer bombardierComp;
	
	float _yawSense;
	float _yawSense2;

	void Awake () {
		camMan = FindObjectOfType<CameraManager>();
		basicTouch = FindObjectOfType<BasicTouchControlManager>();
		advTouch = FindObjectOfType<AdvancedTouchControlController>();

		// Registers this object with the touch controller.
		advTouch.teleScopeController = gameObject;
		basicTouch.ActivateOpticalSight(opticalSight_index);

		
		gameObject.AddComponent<CameraLayerCulling>();
		gameObject.AddComponent<cameraShaking>();
	}

	Camera prevMainCam;
	void Start () {
		GetComponent<Camera>().farClipPlane = 120000f;
		GetComponent<Camera>().tag = "MainCamera";



		// Starts disabled, so Camera.main below still finds the camera that was active before the
		// scope.
		GetComponent<Camera>().enabled = false;
		t = transform;


		camMan = FindObjectOfType<CameraManager>();

		// Save then reset AIM's yawSense
		if(aimTrimmingGunner != null){
			// The saved values are restored only while the scope is on, so the gunners have zero
			// yaw sense otherwise.
			_yawSense = aimTrimmingGunner.yawSense;
			aimTrimmingGunner.yawSense = 0f;
		}
		if(aimTrimmingGunner2 != null){
			_yawSense2 = aimTrimmingGunner2.yawSense;
			aimTrimmingGunner2.yawSense = 0f;
		}

	}

	int prev_cam_index;

	void tapViewScope(){
		// Recording the index keeps Update from reading this toggle as a view switch.
		prev_cam_index = camMan.index;

		act =! act;
		TurnOn_Scope(act);

		// Goes to every receiver under the parent, with no error if none answers; off resumes the
		// autopilot state from before the scope.
		transform.parent.BroadcastMessage(act ? "StartAutoPilot" : "ResumeAutoPilot", SendMessageOptions.DontRequireReceiver);
	}

	// an event from camera manager
	void TurnOff_Scope() {
		TurnOn_Scope(false );
	}

	void TurnOn_Scope(bool status){

		if (status) {

			advTouch.buttonView.gameObject.SetActive( false );
			CameraMountZoomPan.telescopeHeadTurnSense = 0.25f;

			// Kept so that turning the scope off can re-enable exactly this camera.
			prevMainCam = Camera.main;
			Camera.main.enabled = false;
			GetComponent<Camera>().enabled = true;

			if(basicTouch != null)	basicTouch.panelBombSight.SetActive(true);

			PlayableGunnerManager.showGunRectile = false;

			if(aimTrimmingGunner != null){
				aimTrimmingGunner.yawSense = _yawSense;
				
				if(GlobalGamePlay.enableAIM_gyro_Control == 1)
					aimTrimmingGunner.directControl = true;
					
			}
			if(aimTrimmingGunner2 != null){
				aimTrimmingGunner2.yawSense = _yawSense2;

				if(GlobalGamePlay.enableAIM_gyro_Control == 1)
					aimTrimmingGunner2.directControl = true;

			}

			
		}
		else {

			advTouch.buttonView.gameObject.SetActive( true );
			CameraMountZoomPan.telescopeHeadTurnSense = 1f;

			GetComponent<Camera>().enabled = false;

			if( prevMainCam != null){
				prevMainCam.enabled = true;
			}

			if(basicTouch != null)	basicTouch.panelBombSight.SetActive(false);

			PlayableGunnerManager.showGunRectile = true;

			if(aimTrimmingGunner != null){
				aimTrimmingGunner.yawSense= 0f;
				aimTrimmingGunner.directControl = false;
			}
			if(aimTrimmingGunner2 != null){
				aimTrimmingGunner2.yawSense  = 0f;
				aimTrimmingGunner2.directControl = false;
			}
		}


	}

	void Update () {

		if (act) {

			// A view change while the scope is on toggles it off through tapViewScope, which also
			// resumes the autopilot.
			if(camMan.index != prev_cam_index){
				tapViewScope(); // tap off
			}
			prev_cam_index = camMan.index;


			// The previous FOV is squared over 100 and clamped: 60 gives 36, 80 gives 64, which is
			// capped to 40.
			GetComponent<Camera>().fieldOfView = Mathf.Clamp(prevMainCam.fieldOfView * (prevMainCam.fieldOfView/100f), 0f, max_scope_FOV);
			if( bombardierComp != null){
				if (bombardierComp.acf.altitudeAGL > 20f) {
					t.LookAt(bombardierComp.tAimSpot);
					GetComponent<Camera>().nearClipPlane = 5f;
					GetComponent<Camera>().farClipPlane = 100000f;
				}
				else {
					// Near 20 m AGL only objects between 49999 and 50000 units away are drawn.
					GetComponent<Camera>().nearClipPlane = 49999f;
					GetComponent<Camera>().farClipPlane = 50000f;
				}
			}

		}

	}

	void OnEnable(){

		if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic && bombardierComp != null){
			bombardierComp.gameObject.SetActive(true);
		}

		advTouch.btnViewScope.gameObject.SetActive(true);

	}

	void OnDisable(){

		if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic && bombardierComp != null){
			bombardierComp.gameObject.SetActive(false);
		}


		// Turns the scope off without the autopilot broadcast.
		prev_cam_index = camMan.index;

		act = false;
		TurnOn_Scope(false);
		
		if(advTouch.btnViewScope)	advTouch.btnViewScope.gameObject.SetActive(false);

	}


	void OnDestroy(){

		// Restores the normal head-turn sensitivity in case the object is destroyed while the
		// scope is on.
		CameraMountZoomPan.telescopeHeadTurnSense = 1f;

		if(advTouch.btnViewScope)
			advTouch.btnViewScope.gameObject.SetActive(false);

		advTouch.buttonView.gameObject.SetActive( true );

	}




}
