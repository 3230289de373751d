/*
 * Turns touch input into values other code can read each frame: a two-finger pinch becomes
 * zoomMagnitude and a one-finger drag becomes AdjDelta. Update reads fingerCount and
 * activeTouchIndex from pointOver, and Start sets this object as pointOver's eventReceiver. After
 * a pinch, isLocking blocks panning until Pt_Up schedules UnlockPan a quarter second later.
 * Pt_Down treats a second press within 0.25 s as a double tap and broadcasts ResetZoomPan to the
 * camera mount.
 */
using UnityEngine;

public class CameraZoomPanTouchController : MonoBehaviour {
	public UITestPointerOver pointOver;
	public Vector3 AdjDelta;
	public float zoomMagnitude;
	public GameObject cameraMountController;
	
	private bool isLocking;
	private Vector3 prev_mousePos;
	private float rotateSpeed = 200.0f;
	private float zoomSpeed = -30.0f;
	private float prevClickTime = 0.0f;
	private void Start () {
		pointOver.eventReceiver = gameObject;
	}
	
	private void Update () {
		if(pointOver.fingerCount == 2){
			AdjDelta = Vector3.zero;
			isLocking = true;
			Touch touchZero = Input.GetTouch(0);
		    Touch touchOne = Input.GetTouch(1);
		
		    // The previous position is estimated by subtracting deltaPosition divided by
		    // Screen.height, not the raw pixel delta.
		    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition/Screen.height;
		    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition/Screen.height;
		
		    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
		    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
		
		    // Spreading the fingers makes the current distance larger. For example, a previous
		    // distance of 100 and a current one of 110 gives (100 - 110) * -30 = 300.
		    zoomMagnitude = (prevTouchDeltaMag - touchDeltaMag)*zoomSpeed;
		}else if(pointOver.fingerCount == 0 || pointOver.fingerCount > 1 || isLocking){
			zoomMagnitude = 0;
			AdjDelta = Vector3.zero;
		}else{
			Touch touch =  Input.GetTouch(pointOver.activeTouchIndex);
			Vector3 del = touch.deltaPosition;
			// Horizontal drag is scaled twice as strongly as vertical. For example, a 50 px move
			// right on a 1000 px wide screen gives x = 2*200*50/1000 = 20.
			AdjDelta = new Vector3(2*rotateSpeed*del.x/Screen.width, rotateSpeed*del.y/Screen.height);
		}
	}
	
	public void Pt_Up(UnityEngine.EventSystems.PointerEventData eventData){
		if(pointOver.fingerCount == 1){  // not 0 !!!! because of fingercout registered one tick later in Touch Eventsystem
			zoomMagnitude = 0;
			AdjDelta = Vector3.zero;
			// Panning stays locked for 0.25 s so a finger left over from a pinch does not cause a
			// pan.
			Invoke("UnlockPan", 0.25f);
		}
	}
	void UnlockPan(){
		isLocking = false;
	}
	
	public void Pt_Down(UnityEngine.EventSystems.PointerEventData eventData){
		// prevClickTime is only updated when no double tap is detected, so the window is measured
		// from the earlier press.
		if(Time.time - prevClickTime < 0.25f && pointOver.fingerCount == 1){
			if(cameraMountController)
				cameraMountController.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
		}else{
			prevClickTime = Time.time;
		}
	}
}
