/*
 * Makes the turret follow the camera's aim point while this camera is active. A helper transform
 * under the player looks at turretAimSpot, which gives pitch and yaw relative to the player. Those
 * angles go to the gunner manager only while it is not under direct control.
 */
using UnityEngine;

public class TankTailCamControl : MonoBehaviour {
	public CameraMountZoomPan camMountRef;
	public GameObject myPlayer;
    public PlayableGunnerManager turretGunnerManager;
	public Transform turretAimSpot;
	public bool autoMoveToRoot;
	public int myCamera_index;

	Transform tLooker;
	CameraManager camManager;
	CameraMountZoomPan camMountLocal;
	float pitch;
	public float _yawSense = 5;
	bool slerping_turret_flag;

	void Start () {
		tLooker = new GameObject().transform;
		// Zero local position and rotation make the looker's angles relative to the player.
		tLooker.parent = myPlayer.transform;
		tLooker.localPosition = Vector3.zero;
		tLooker.localEulerAngles = Vector3.zero;
		tLooker.name = "tLooker";

		camManager = FindObjectOfType<CameraManager>();
		camMountLocal = GetComponent<CameraMountZoomPan>();

        turretGunnerManager.directControl = false;
	}

	void OnEnable()
	{
		if (autoMoveToRoot) {
			// Detaches from the parent, so the camera no longer inherits the vehicle's motion.
			transform.parent = null;
		}
	}

	void Update () {
		if (myPlayer == null) {
			Destroy(gameObject);
		}

        if (camManager.index == myCamera_index && turretGunnerManager.directControl == false)
        {
            if (tLooker)
            {
                tLooker.LookAt(turretAimSpot);
                pitch = tLooker.localEulerAngles.x;
                if (pitch > 180)
                {
                    // Wraps pitch into -180 to 180: 350 becomes -10.
                    pitch = pitch - 360;
                }
				// Eases yaw toward the target; a higher _yawSense closes the gap faster.
				turretGunnerManager.yaw = Mathf.LerpAngle(turretGunnerManager.yaw, tLooker.localEulerAngles.y, Time.deltaTime * _yawSense);
            }
            turretGunnerManager.pitch = pitch;
        }

	}

}
