using UnityEngine;

/// <summary>
/// A turret the player can aim: yaw turns tYaw and pitch turns tPitch within their limits. The
/// angles are set from outside (the tank camera) or, under directControl, by the player's tilt
/// input scaled by yawSense. The gun reticle shows while this gunner's weapon is selected and the
/// HUD allows it (showGunRectile).
/// </summary>
public class PlayableGunnerManager : MonoBehaviour {

	public static bool showGunRectile = true;

	public Transform tYaw;
	public Transform tPitch;
	public GameObject gunRectile;

	public float yaw;
	public float pitch;

	public bool directControl;
	public float yawSense = 1f;
	public float pitchSense = 1f;
	public float turnRate = 45f;			// degrees per second at full input and sense 1

	public float minYaw = -180f;
	public float maxYaw = 180f;
	// Unity's pitch convention: negative raises the gun.
	public float minPitch = -80f;
	public float maxPitch = 10f;

	public bool isSelected = true;

	void Update () {
		if (directControl) {
			yaw += AdvancedTouchControlController.aileronControl * yawSense * turnRate * Time.deltaTime;
			pitch += AdvancedTouchControlController.elevatorControl * pitchSense * turnRate * Time.deltaTime;
		}

		// Angles may come in as 0..360; they are compared as -180..180.
		float y = yaw;
		while (y > 180f) y -= 360f;
		while (y < -180f) y += 360f;
		if (maxYaw - minYaw < 360f) {
			y = Mathf.Clamp (y, minYaw, maxYaw);
		}
		yaw = y;

		float p = pitch;
		while (p > 180f) p -= 360f;
		while (p < -180f) p += 360f;
		pitch = Mathf.Clamp (p, minPitch, maxPitch);

		if (tYaw) {
			tYaw.localEulerAngles = new Vector3 (tYaw.localEulerAngles.x, yaw, tYaw.localEulerAngles.z);
		}
		if (tPitch) {
			tPitch.localEulerAngles = new Vector3 (pitch, tPitch.localEulerAngles.y, tPitch.localEulerAngles.z);
		}

		if (gunRectile) {
			gunRectile.SetActive (showGunRectile && isSelected);
		}
	}

	void SelectGunner () {
		isSelected = true;
	}

	void DeSelectGunner () {
		isSelected = false;
	}
}
