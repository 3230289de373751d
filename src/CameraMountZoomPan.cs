/*
 * Turns its transform away from the orientation saved at Start by an accumulated pitch x and yaw
 * y. Each frame, these are fed from touch drag deltas and the Look axes and scaled by head-turn
 * sensitivities. Update first picks pitch limits from the ground distance, either the aircraft's
 * AGL or a short raycast, and then Update2 applies the input and clamps it. Update2 also subtracts
 * the pinch zoom from the static FOV that CameraZoomController clamps and applies. Start must run
 * first, since it sets the transform and touch controller that Update2 uses.
 */
using UnityEngine;

public class CameraMountZoomPan: MonoBehaviour{
    public static float telescopeHeadTurnSense = 1.0f;

    public     LayerMask                    terrainWaterlayer;
    public    SimAircraft		ref_simaircraft_for_tail_cam_only;
    public    Transform		ref_for_spect_mode;
    public    bool                            SendHeadAngleDataUpward         = false;

    public bool enableZoom = true;
	public float extraZoomSense = 1;
	public float rotationXSense = 5;
	public float rotationYSense = -5;
	public float maxScale = 10;
	public float minScale = 0.35f;
	public float defaultScale = 0.5f;
	public bool reverseX = false;
	public bool reverseY = false;
	
	public float OffsetX = 0;
	public float OffsetY = 0;
	
	public float x=0;
	public float y=0;
	public Vector3 v3Org = Vector3.zero;
	
	private float zoomHeadTurnSenseFactor           =   1.0f;
	private Transform t;
	private CameraZoomPanTouchController 	camZoomPanTouch;
	
	public bool groundMode = false;
	
	private float maxX = 145;
	private float maxY = 3600;
	private float maxX_neg;
	private float maxX_pos;

    /// <summary>
    /// -100 marks an unknown ground distance, and no ground limit is applied while it holds.
    /// </summary>
    private float gndDist = -100f;
    private float fov;

    RaycastHit hit;

	public bool ignoreResetZoomPan;
    public bool ignoreZoomHeadTurnSense;

    void Start() {
        // This is a static value shared by every mount, so each mount that starts resets it to 1.
        telescopeHeadTurnSense = 1.0f;//zoom head turn sense
        x = OffsetX;
        y = OffsetY;
        camZoomPanTouch = FindObjectOfType(typeof(CameraZoomPanTouchController)) as CameraZoomPanTouchController;

        //if it is camera in torrent rear cam mode, make it matches the object
        if (ref_simaircraft_for_tail_cam_only) {
            // The touch controller is pointed at the aircraft's rigidbody object. In static-gun or
            // vehicle mode the player object replaces it just below.
            camZoomPanTouch.cameraMountController = ref_simaircraft_for_tail_cam_only.myRigid.gameObject;
        }

        if (BasicTouchControlManager.currentControlMode == BasicTouchControlManager.ControlMode.STATIC_GUN ||
            BasicTouchControlManager.currentControlMode == BasicTouchControlManager.ControlMode.VEHICLE
           ) {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player) {
                camZoomPanTouch.cameraMountController = player;
            }
        }

        t = transform;
        // This baseline is captured once. x and y are offsets added on top of it.
        v3Org = t.localEulerAngles;
        t.localScale = new Vector3(1, 1, 1);

        //=== update control sensitivity from global input
        GlobalInput._LoadSettings();

        // The mount flagged in the inspector relays the pilot's head angle to the other players.
        if (SendHeadAngleDataUpward)
            InvokeRepeating("SlowUpdate", 1f, 1f);
    }

    void SlowUpdate() {
        base.SendMessageUpwards("UpdatePilotHeadRotation", new Vector2(x, y), SendMessageOptions.DontRequireReceiver);
    }    
    	
	void Update(){

        //update headturn sense after calibration
        rotationXSense = GlobalInput.inputHeadYawSense * telescopeHeadTurnSense * zoomHeadTurnSenseFactor;
        rotationYSense = GlobalInput.inputHeadPitchSense * telescopeHeadTurnSense * zoomHeadTurnSenseFactor;

        //get AGL for mode not torrent
        if (ref_simaircraft_for_tail_cam_only) {
            gndDist = ref_simaircraft_for_tail_cam_only.altitudeAGL;
        }
        else
        if (groundMode){
            maxX_neg = -10;
            maxX_pos = 90;
        }

        //get AGL for spect mode. Need to do a raycast
        if (ref_for_spect_mode) {
            Vector3 raycast_org = new Vector3(ref_for_spect_mode.position.x, ref_for_spect_mode.position.y + 1, ref_for_spect_mode.position.z);
            // The raycast starts 1 unit above the target and reaches 20 units down, then up, on
            // layer mask 272. If nothing is hit, the distance becomes 20, which is not below 20,
            // so the ground limit stays off.
            if (Physics.Raycast(raycast_org, Vector3.down, out hit, 20.0f, 272)) {
                gndDist = hit.distance;
            }
            else
                if (Physics.Raycast(raycast_org, Vector3.up, out hit, 20.0f, 272)) {
                    gndDist = hit.distance;
                }
                else {
                    gndDist = 20;
                }
        }

        //do the ground limit
        if (gndDist != -100 && gndDist < 20) {
            if (ref_for_spect_mode) {
                maxX_neg = 12;
                maxX_pos = 162;
            }
            else {
                maxX_neg = -5;
                maxX_pos = 90;
            }
        }
        else
            if (!groundMode) {
                maxX_neg = -maxX;
                maxX_pos = maxX;
            }

        Update2();
    }
	
	void Update2(){
		float xs = -rotationXSense;
		float ys = rotationYSense;	
		
		//-camZoomPanTouch.Adjdelta.y is x input, - camZoomPanTouch.Adjdelta.x is y input
        float headPitch_inp = Input.GetAxis("Look Pitch");
        float headYaw_inp = Input.GetAxis("Look Yaw");
        // Touch Y drives pitch and touch X drives yaw. For example, with rotationYSense 5,
        // AdjDelta.y -2 and no axis input, x grows by 10.
        x += (-camZoomPanTouch.AdjDelta.y + headPitch_inp) * ys;
        y += (-camZoomPanTouch.AdjDelta.x + headYaw_inp) * xs;


        x = Mathf.Min(Mathf.Max(x, maxX_neg), maxX_pos);
        // Yaw is bounded only by ±3600, so it is effectively unlimited.
        y = Mathf.Min(Mathf.Max(y, -maxY), maxY);

        // Roll is always forced to zero.
        t.localEulerAngles = new Vector3(v3Org.x + x, v3Org.y + y, 0);

        CameraZoomController.currentFOV -= camZoomPanTouch.zoomMagnitude;

        if (!ignoreZoomHeadTurnSense) {
            //adjust headturn sense according to FOV
            zoomHeadTurnSenseFactor = CameraZoomController.currentFOV / 70.0f;
        }
	}
	
	public void ResetZoomPan(){
		if(ignoreResetZoomPan) return;
		
		// Before Start, t is null and the reset does nothing.
		if(t){
			t.localEulerAngles = v3Org;
			x = OffsetX;
			y = OffsetY;
		}
	}

    public void SetXYRotation(Vector2 xyRotation) {
        // These values are not clamped until the next Update2.
        x = xyRotation.x;
        y = xyRotation.y;
    }
}
