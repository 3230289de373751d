/*
 * While the autopilot is active, turns the camera mount by adding elevator and aileron input into
 * pitch and yaw angles, clamped to ±maxX and ±maxY.
 */
using UnityEngine;

public class CameraMountAccelPan : MonoBehaviour
{
    private Transform t;

    public SimHeliAutoPilot heliAutoPilot;

    public AccelerometerCal accelCalibration;

    public float inputX = 0;
	public float inputY = 0;
    public float x = 0;
    public float y = 0;
	public float rotationXSense = 1;
	public float rotationYSense = 1;
    public float OffsetX, OffsetY;

    float prevMouseX,prevMouseY;

    Vector3 v3Org = Vector3.zero;

    public float maxX = 90;
    public float maxY = 180;

	void Start ()
    {
        t = transform;

		v3Org = t.localEulerAngles;
	}


    void Update()
    {
        if (!heliAutoPilot.activate)
        {
            return;
        }

        // The input is added every frame, so it acts as a turn rate, not an absolute angle.
        x += InputModuleController.elevatorControl * rotationXSense;

        y += InputModuleController.aileronControl * rotationYSense;

        x = Mathf.Min(Mathf.Max(x, -maxX), maxX);
        y = Mathf.Min(Mathf.Max(y, -maxY), maxY);

        t.localEulerAngles = new Vector3(x, y, 0);
    }

    /// <summary>
    /// Restores the starting rotation and clears the stored angles. The check on t skips the reset
    /// if Start has not run yet.
    /// </summary>
    public void ResetZoomPan ()
    {
        if (t)
        {
            t.localEulerAngles = v3Org;
            x = 0;
            y = 0;
        }
    }

    void StopAutoPilot()
    {
        ResetZoomPan();
    }
}
