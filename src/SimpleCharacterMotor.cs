using UnityEngine;

/// <summary>
/// Walks a character with its CharacterController: moveDirection is the velocity in the
/// character's own frame (z forward), and gravity pulls it down while it is off the ground.
/// </summary>
public class SimpleCharacterMotor : MonoBehaviour {

	public Vector3 moveDirection;
	public float gravity = 9.81f;

	private CharacterController controller;
	private float fallSpeed;

	void Start () {
		controller = GetComponent<CharacterController> ();
	}

	void EnableSimpleController () {
		enabled = true;
		if (controller) {
			controller.enabled = true;
		}
	}

	// Seated in a transport the character is carried; EnableSimpleController lets it walk again.
	void OnBoardNow () {
		enabled = false;
		if (controller) {
			controller.enabled = false;
		}
	}

	void FixedUpdate () {
		if (controller == null || !controller.enabled) {
			return;
		}
		if (controller.isGrounded) {
			fallSpeed = 0f;
		} else {
			fallSpeed += gravity * Time.deltaTime;
		}
		Vector3 velocity = transform.TransformDirection (moveDirection) + Vector3.down * fallSpeed;
		controller.Move (velocity * Time.deltaTime);
	}
}
