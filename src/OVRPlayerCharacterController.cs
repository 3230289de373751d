using UnityEngine;

public class OVRPlayerCharacterController : MonoBehaviour {

	private CharacterController controller;
	private Vector2 primaryTouchpad;    // Primary Touchpad (Rotate)
	
	private float speed = 3.0F;
	private float rotateSpeed = 0.5F;
	
	private float deadZoneTouchPad = 0.25F;
	
	private float jumpSpeed = 4.0F;
	private float gravity = 10.0F;
	
	private Vector3 moveDirection = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Mathf.Abs(primaryTouchpad.x) < deadZoneTouchPad) primaryTouchpad.x = 0; // Make sure we're beyond a minimum deadzone
		if (Mathf.Abs(primaryTouchpad.y) < deadZoneTouchPad) primaryTouchpad.y = 0; // Make sure we're beyond a minimum deadzone
		
		// Direction is only set while grounded, so in the air the last horizontal velocity carries
		// on while y keeps gaining fall speed.
		if (controller.isGrounded) {
			moveDirection = new Vector3(0, 0, primaryTouchpad.y + Input.GetAxis("Elevator"));
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
		}
		
		moveDirection.y -= gravity * Time.deltaTime;
		controller.Move(moveDirection * Time.deltaTime);
		
		// Turning is per frame, not scaled by deltaTime: full touchpad plus full Aileron gives
		// (1+1)*0.5 = 1 degree per frame.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + (primaryTouchpad.x + Input.GetAxis("Aileron")) * rotateSpeed, transform.eulerAngles.z);
	}
}
