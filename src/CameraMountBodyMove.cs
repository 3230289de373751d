/*
 * Moves the camera mount's local position to imitate head movement. It uses the pitch and yaw from
 * the CameraMountZoomPan on the same object and the current zoom level. The seat rises when the
 * gear or hook is down, the head leans sideways when looking to the side, drops when looking down,
 * and leans forward when looking ahead, more so when zoomed in.
 */
using UnityEngine;

public class CameraMountBodyMove : MonoBehaviour {

    private Transform t;

	public SimLandingGear simLandingGear;
	public SimAircraftHookControl simHookControl;

	public float defaultSeatHeight = 0;	
	public float gearDownSeatHeightIncrease = 0.05f;
	public float upSenseTurning = 0.0001f;

	public bool ignoreSeatHeightIncrease = false;

	public float fwdSense = 0.01f;
	public float fwdLimit = 0.25f;
	public float upLimitTurning = 0.075f;

	private float upMove,fwdMove,Zmove,dnMove,turnAngle,pitchAngle;

	public float smoothUp = 0.5f;
	private float smoothFwd = 8f;

	public float side_look_threshold_angle = 45;

	public float down_look_threshold_angle = 20;

	public float up_look_threshold_angle = -15;

	public float side_look_default_lean_factor = 0.85f;

	public float down_look_factor = 0.5f;

	public float fwd_look_lean_factor = 1.5f;

	CameraMountZoomPan camZoomPan;

	void Start ()
    {
		t = transform;

		// A CameraMountZoomPan has to be on this object, because Update reads its angles every
		// frame.
		camZoomPan = this.gameObject.GetComponent<CameraMountZoomPan>();
	}

	void Update ()
	{
        // This reaches 1 at full zoom. For example, a minimum FOV of 20 with the current FOV at 60
        // gives 0.33.
        float zoomState = CameraZoomController.minFOV/CameraZoomController.currentFOV;

		if (((simLandingGear != null && simLandingGear.isGearDown) || (simHookControl != null && simHookControl.hookDown)) && !ignoreSeatHeightIncrease)
		{
			upMove = Mathf.Lerp (upMove, gearDownSeatHeightIncrease, Time.deltaTime * smoothUp);
		}
		else
		{
			// The seat height adds the turn angle times upSenseTurning, capped at upLimitTurning.
			// For example, 90 degrees times 0.0001 adds 0.009.
			upMove = Mathf.Lerp (upMove, defaultSeatHeight + Mathf.Min (Mathf.Max (Mathf.Abs (turnAngle * upSenseTurning), 0), upLimitTurning), Time.deltaTime * smoothUp);
		}

		if (Mathf.Abs(turnAngle)>=side_look_threshold_angle)
		{
			// The lean factor goes from 0.85 unzoomed to 1 at full zoom. For example, a 60 degree
			// turn gives 0.6 before the ±0.25 clamp, so the result is 0.25 at full zoom.
			fwdMove = Mathf.Lerp(fwdMove, (side_look_default_lean_factor + zoomState * (1-side_look_default_lean_factor)) * Mathf.Min (Mathf.Max (turnAngle * fwdSense, -fwdLimit), fwdLimit), Time.deltaTime * smoothFwd);
			Zmove = Mathf.Lerp(Zmove, 0, Time.deltaTime * smoothFwd);
			dnMove = Mathf.Lerp(dnMove, 0, Time.deltaTime * smoothFwd);
		}
		else
		{
			fwdMove = Mathf.Lerp(fwdMove, 0, Time.deltaTime * smoothFwd);
			// Pitch above 20 lowers the head. Pitch between -15 and 20 leans it forward, up to
			// 0.375 at full zoom with the default values.
			if (pitchAngle>down_look_threshold_angle)
			{
				dnMove = Mathf.Lerp(dnMove, -fwdLimit*down_look_factor, Time.deltaTime * smoothFwd);
			}
			else
			{
				if (pitchAngle>up_look_threshold_angle)
				{
					Zmove = Mathf.Lerp(Zmove, zoomState * fwdLimit * fwd_look_lean_factor, Time.deltaTime * smoothFwd);
				}
				else
				{
					Zmove = Mathf.Lerp(Zmove, 0, Time.deltaTime * smoothFwd);
				}
				dnMove = Mathf.Lerp(dnMove, 0, Time.deltaTime * smoothFwd);
			}
		}

		// The angles are read after they are used, so the targets trail the pan by one frame, and
		// the first frame uses zero.
		pitchAngle = camZoomPan.x;
		turnAngle = camZoomPan.y;

		t.localPosition = new Vector3(fwdMove, upMove + dnMove, Zmove);
	}
}
