using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dispatches the screen touches to the touch controls: a finger that lands on a TouchReceiver's
/// box collider (as the touch camera sees it) sends it touchDown, then touchMove each frame, then
/// touchUp when lifted. Positions are given in the receiver's parent space, as TouchReceiver moves
/// its localPosition by them. Fingers are followed by their fingerId.
/// </summary>
public class TouchInput : MonoBehaviour {

	public class TouchPoint {
		public int fingerId;
		public Vector2 pos2;			// screen position
		public Vector3 pos;				// position in the receiver's parent space
		public TouchReceiver receiver;
	}

	public Camera touchCamera;
	public int maxTouches = 5;

	// The fingers on the screen, in the order of the touch list.
	public int touchCount;
	public TouchPoint[] touchPoints = new TouchPoint[0];

	void Start () {
		if (touchCamera == null) {
			touchCamera = GetComponent<Camera> ();
		}
		if (touchCamera == null) {
			touchCamera = Camera.main;
		}
	}

	void Update () {
		List<TouchPoint> held = new List<TouchPoint> (touchPoints);
		List<TouchPoint> next = new List<TouchPoint> ();

		for (int i = 0; i < Input.touchCount && next.Count < maxTouches; i++) {
			Touch touch = Input.GetTouch (i);
			TouchPoint tp = held.Find (h => h.fingerId == touch.fingerId);
			if (tp == null) {
				// A new finger: only the receiver it lands on follows it.
				tp = new TouchPoint ();
				tp.fingerId = touch.fingerId;
				tp.pos2 = touch.position;
				tp.receiver = FindReceiver (touch.position);
				if (tp.receiver) {
					tp.pos = ToReceiverSpace (tp.receiver, touch.position);
					tp.receiver.SendMessage ("touchDown", tp.pos, SendMessageOptions.DontRequireReceiver);
				}
			} else {
				held.Remove (tp);
				tp.pos2 = touch.position;
				if (tp.receiver) {
					tp.pos = ToReceiverSpace (tp.receiver, touch.position);
					tp.receiver.SendMessage ("touchMove", tp.pos, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				ReleasePoint (tp);
			} else {
				next.Add (tp);
			}
		}

		// Fingers no longer in the list were lifted.
		foreach (TouchPoint tp in held) {
			ReleasePoint (tp);
		}
		touchPoints = next.ToArray ();
		touchCount = touchPoints.Length;
	}

	/// <summary>
	/// Held controls are let go when the input is switched off (the in-game menu hides it).
	/// </summary>
	void OnDisable () {
		foreach (TouchPoint tp in touchPoints) {
			ReleasePoint (tp);
		}
		touchPoints = new TouchPoint[0];
		touchCount = 0;
	}

	void ReleasePoint (TouchPoint tp) {
		if (tp.receiver) {
			tp.receiver.SendMessage ("touchUp", tp.pos, SendMessageOptions.DontRequireReceiver);
		}
		tp.receiver = null;
	}

	/// <summary>
	/// The nearest receiver whose collider box covers the screen point.
	/// </summary>
	TouchReceiver FindReceiver (Vector2 screenPos) {
		if (touchCamera == null) {
			return null;
		}
		TouchReceiver best = null;
		float bestDepth = float.MaxValue;
		foreach (TouchReceiver receiver in FindObjectsOfType<TouchReceiver> ()) {
			if (!receiver.enabled) {
				continue;
			}
			BoxCollider box = receiver.GetComponent<BoxCollider> ();
			if (box == null || !box.enabled) {
				continue;
			}
			Transform rt = receiver.transform;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue, depth = float.MaxValue;
			for (int c = 0; c < 8; c++) {
				Vector3 corner = box.center + new Vector3 (
					((c & 1) == 0 ? -0.5f : 0.5f) * box.size.x,
					((c & 2) == 0 ? -0.5f : 0.5f) * box.size.y,
					((c & 4) == 0 ? -0.5f : 0.5f) * box.size.z);
				Vector3 sp = touchCamera.WorldToScreenPoint (rt.TransformPoint (corner));
				minX = Mathf.Min (minX, sp.x);
				maxX = Mathf.Max (maxX, sp.x);
				minY = Mathf.Min (minY, sp.y);
				maxY = Mathf.Max (maxY, sp.y);
				depth = Mathf.Min (depth, sp.z);
			}
			if (depth > 0 && screenPos.x >= minX && screenPos.x <= maxX && screenPos.y >= minY && screenPos.y <= maxY && depth < bestDepth) {
				best = receiver;
				bestDepth = depth;
			}
		}
		return best;
	}

	/// <summary>
	/// Maps a screen point onto the plane of the receiver's parent-space x and y axes through its
	/// resting position.
	/// </summary>
	Vector3 ToReceiverSpace (TouchReceiver receiver, Vector2 screenPos) {
		Transform parent = receiver.transform.parent;
		Vector3 origin = receiver.orgPos;
		Vector3 s0 = touchCamera.WorldToScreenPoint (ToWorld (parent, origin));
		Vector3 sx = touchCamera.WorldToScreenPoint (ToWorld (parent, origin + Vector3.right));
		Vector3 sy = touchCamera.WorldToScreenPoint (ToWorld (parent, origin + Vector3.up));
		// Solve screenPos = s0 + a * (sx - s0) + b * (sy - s0) for the local offsets a and b.
		float ax = sx.x - s0.x, ay = sx.y - s0.y;
		float bx = sy.x - s0.x, by = sy.y - s0.y;
		float px = screenPos.x - s0.x, py = screenPos.y - s0.y;
		float det = ax * by - ay * bx;
		if (Mathf.Abs (det) < 0.000001f) {
			return origin;
		}
		float a = (px * by - py * bx) / det;
		float b = (ax * py - ay * px) / det;
		return new Vector3 (origin.x + a, origin.y + b, origin.z);
	}

	Vector3 ToWorld (Transform parent, Vector3 local) {
		if (parent == null) {
			return local;
		}
		return parent.TransformPoint (local);
	}
}
