using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A UI panel that counts the fingers pressed on it and passes each press and release to
/// eventReceiver (Pt_Down / Pt_Up). activeTouchIndex is the touch-list index of the last finger
/// that went down on it. The count drops only after Pt_Up has been sent, so the receiver still
/// sees the lifting finger counted.
/// </summary>
public class UITestPointerOver : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public GameObject eventReceiver;
	public int fingerCount;
	public int activeTouchIndex;

	public void OnPointerDown (PointerEventData eventData) {
		fingerCount++;
		activeTouchIndex = TouchIndexAt (eventData.position);
		if (eventReceiver) {
			eventReceiver.SendMessage ("Pt_Down", eventData, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnPointerUp (PointerEventData eventData) {
		if (eventReceiver) {
			eventReceiver.SendMessage ("Pt_Up", eventData, SendMessageOptions.DontRequireReceiver);
		}
		fingerCount = Mathf.Max (fingerCount - 1, 0);
	}

	void Update () {
		// The touch list shrinks when a finger lifts; the index must stay inside it.
		if (activeTouchIndex >= Input.touchCount) {
			activeTouchIndex = Mathf.Max (Input.touchCount - 1, 0);
		}
	}

	void OnDisable () {
		fingerCount = 0;
	}

	/// <summary>
	/// The touch nearest to the pointer position.
	/// </summary>
	int TouchIndexAt (Vector2 pos) {
		int index = 0;
		float best = float.MaxValue;
		for (int i = 0; i < Input.touchCount; i++) {
			float d = (Input.GetTouch (i).position - pos).magnitude;
			if (d < best) {
				best = d;
				index = i;
			}
		}
		return index;
	}
}
