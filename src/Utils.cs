using UnityEngine;

/// <summary>
/// Small helpers shared by the damage, autopilot and on-screen text scripts.
/// </summary>
public class Utils : MonoBehaviour {

	/// <summary>
	/// Turns a part into free debris: unparented, given a rigidbody of that mass moving with the
	/// velocity it had on the aircraft, and removed after 30 s.
	/// </summary>
	public static void PartBreakOff(GameObject part, int mass, Vector3 velocity) {
		part.transform.parent = null;

		Rigidbody rigid = part.GetComponent<Rigidbody>();
		if (rigid == null)
			rigid = part.AddComponent<Rigidbody>();
		rigid.isKinematic = false;
		rigid.useGravity = true;
		rigid.mass = mass;
		rigid.velocity = velocity;

		Destroy(part, 30f);
	}

	/// <summary>
	/// The angle in degrees from current to target, both seen along the up axis: positive when
	/// the target lies clockwise (to the right), negative when to the left.
	/// </summary>
	public static float ContAngle(Vector3 target, Vector3 current, Vector3 up) {
		Vector3 n = up.normalized;
		Vector3 t = target - n * Vector3.Dot(target, n);
		Vector3 c = current - n * Vector3.Dot(current, n);
		float angle = Vector3.Angle(c, t);
		if (Vector3.Dot(Vector3.Cross(c, t), n) < 0f)
			angle = -angle;
		return angle;
	}

	/// <summary>
	/// Draws the text four times one pixel off in the outline colour, then on top in its own
	/// colour; the style's colour is left as it was.
	/// </summary>
	public static void DrawOutline(Rect position, string text, GUIStyle style, Color outColor, Color inColor) {
		Color backup = style.normal.textColor;
		style.normal.textColor = outColor;
		position.x -= 1;
		GUI.Label(position, text, style);
		position.x += 2;
		GUI.Label(position, text, style);
		position.x -= 1;
		position.y -= 1;
		GUI.Label(position, text, style);
		position.y += 2;
		GUI.Label(position, text, style);
		position.y -= 1;
		style.normal.textColor = inColor;
		GUI.Label(position, text, style);
		style.normal.textColor = backup;
	}

	/// <summary>
	/// Lets go of the touch button with that tag, as if the finger left it, when the object it
	/// served goes away, so it does not stay held down; its output is cleared.
	/// </summary>
	public static void ReleaseGUIbutton(string buttonTag) {
		GameObject button = GameObject.FindGameObjectWithTag(buttonTag);
		if (button == null) return;
		button.SendMessage("touchUp", Vector3.zero, SendMessageOptions.DontRequireReceiver);
		TouchReceiver receiver = button.GetComponent<TouchReceiver>();
		if (receiver != null)
			receiver.resetTouch();
	}
}
