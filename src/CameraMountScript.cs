/*
 * Snaps this transform to the position and rotation of a tagged mount point, in FixedUpdate when
 * delayMode is on or in Update otherwise.
 */
using UnityEngine;

public class CameraMountScript : MonoBehaviour
{
    public GameObject mountPoint;

	public string mountPointTag = "CamMount1";

	public Transform t;

	public Transform t_end;

	public Transform t_end_pivot;

	public bool delayMode = true;

	void Start ()
	{
		t = transform;
	}

	void Update ()
	{
		if (!delayMode)
		{
			mount_pos();
		}
	}

	void FixedUpdate()
	{
		if (delayMode)
		{
			mount_pos();
		}
	}

	void mount_pos ()
  	{
    	// While no mount point is set, the tag search runs on every call. The call that finds one
    	// only stores it, and the camera moves on the next call.
    	if (mountPoint == null)
    	{
        	mountPoint = GameObject.FindGameObjectWithTag(mountPointTag);
        	if (mountPoint == null)
        	{
            	return;
        	}
    		t_end = mountPoint.transform;
    	}
    	else
    	{
    		t.position = t_end.position;
    		t.rotation = t_end.rotation;
    	}
	}

  	void mount_rot ()
  	{
    	t.rotation = t_end.rotation;
  	}
}
