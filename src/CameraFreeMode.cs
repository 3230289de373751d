/*
 * Switches to a free pull-back view when the camera is neither mounted nor following a target. A
 * helper pivot is placed at the camera and its scale is grown, which carries a child point
 * outward. The camera sits on that point and looks back at the pivot.
 */
using UnityEngine;

// note.
// attach this script to the camera so that it will work properly

public class CameraFreeMode : MonoBehaviour {

    public static float zoomOutRange_Factor = 1;

	public CameraMountScript mountScript;

	public SmoothFollowCSharp smoothFollow;

	public bool _status = false;

	private Transform tEndPos;

	private Transform tAttachPos;

	private float zoomOutRange = 500;

	private void Start ()
    {
        // The pivot is unparented, so its scale sets the world offset of tAttachPos directly. With
        // scale 1 the child sits one unit right and one unit up from the pivot.
        tEndPos = new GameObject().transform;

        tEndPos.parent = null;

        tEndPos.localPosition = Vector3.zero;

        tEndPos.name = "tEndPos_TailCameraFreeMode";

        tAttachPos = new GameObject().transform;

        tAttachPos.parent = tEndPos;

        tAttachPos.localPosition = new Vector3(1,1,0);

        tAttachPos.name = "tAttachPos";


        // The mode check runs once a second after a two-second delay, not every frame.
        InvokeRepeating("SlowUpdate",2,1);

    }

	private void SlowUpdate ()
    {
        if (mountScript.mountPoint == null && smoothFollow.target == null)
        {
            // Entering free mode happens once per loss of target. Touch controls are set to NONE
            // and the pivot restarts at the camera with scale (1,1,0). This needs a
            // BasicTouchControlManager in the scene.
            if (!_status)
            {
                GameObject.FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.NONE);

                _status = true;

                tEndPos.position = transform.position;

                tEndPos.localScale = new Vector3(1,1,0);
            }
        }
        else
        {
            _status = false;
        }
    }

	private void Update ()
    {
        if (_status)
        {
            float new_zmRange = zoomOutRange_Factor * zoomOutRange;

            // With factor 1 the scale heads toward 500, which pulls the camera toward 500 units
            // right and up from the pivot. It moves slowly, at a rate of 0.2 times deltaTime.
            tEndPos.localScale = Vector3.Lerp(tEndPos.localScale, new Vector3(new_zmRange, new_zmRange, new_zmRange), Time.deltaTime * 0.2f);

            transform.position = tAttachPos.position;

            transform.LookAt(tEndPos);
        }
    }
}
