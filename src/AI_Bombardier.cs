using UnityEngine;

/// <summary>
/// The bombardier's computer: from the aircraft's ground speed and its height over the target it
/// works out how far ahead of the target a bomb must be released (distToDrop, drag ignored) and
/// the level distance still to go (targetDist2D). Release is due when targetDist2D reaches
/// distToDrop.
/// </summary>
public class AI_Bombardier : MonoBehaviour {

	public SimAircraft aircraft;
	public Transform myTarget;

	public float height;
	public float distToDrop;
	public float targetDist2D;

	private float g = 9.80665f;

	void Update () {
		if (myTarget == null || aircraft == null) {
			return;
		}
		Vector3 pos = aircraft.transform.position;
		Vector3 v = aircraft.vFuseGndSpeed;

		height = Mathf.Max (pos.y - myTarget.position.y, 0f);
		float vLevel = new Vector2 (v.x, v.z).magnitude;

		// Fall time from the height with the present climb (+) or sink (-) rate: h + vy t - g t^2 / 2 = 0.
		float fallTime = (v.y + Mathf.Sqrt (v.y * v.y + 2f * g * height)) / g;
		distToDrop = vLevel * fallTime;

		targetDist2D = new Vector2 (myTarget.position.x - pos.x, myTarget.position.z - pos.z).magnitude;
	}
}
