/*
 * Keeps the camera aimed at the followed target each frame and switches view modes on ExecuteMode.
 * Mode 1 lets the smooth follow track the target. Mode 2 stops following and places this rig ahead
 * of the target. The first SimAircraft found under the target is passed to the zoom-pan component.
 */
using UnityEngine;

public class ViewModeController : MonoBehaviour {
	
	public int mode = 1;
	
	public CameraMountZoomPan camZoomPan;
	public SmoothFollowCS smoothFollow;
	
	public Transform tCamera;
	
	SimAircraft acf;
	
	Transform t;
	Transform tLookTarget;
	
	void Start()
	{
		t = transform;
	}
	
	void Update()
	{
		if (tLookTarget)
		{
			tCamera.LookAt(tLookTarget);
			
			if (acf == null)
			{
				acf = tLookTarget.GetComponentInChildren<SimAircraft>();
				
				if (acf)
				{
					camZoomPan.ref_simaircraft_for_tail_cam_only = acf;
				}
			}
		}
	}
	
	void ExecuteMode(int _mode)
	{
		BroadcastMessage("ResetZoomPan");
		switch(_mode)
		{
			case 1:
				tLookTarget = smoothFollow.target;
				smoothFollow.isFollowing = true;
				break;
			
			case 2:
				
				smoothFollow.isFollowing = false;
				tLookTarget = smoothFollow.target;
			
				if (tLookTarget != null && tLookTarget.GetComponent<Rigidbody>() != null)
				{
					tCamera.GetComponent<AudioListener>().enabled = false;
	
					float spd = tLookTarget.GetComponent<Rigidbody>().velocity.magnitude;
					Vector3 v = tLookTarget.GetComponent<Rigidbody>().velocity.normalized;
					
					if (spd >= 10f)
					{
						// The rig sits five seconds of travel ahead: at 40 units/s that is 200
						// units along the velocity; below 10 units/s it uses 30 units along the
						// target's forward direction.
						float dist = spd*5f;
						t.localPosition = tLookTarget.position + v*dist;
					}
					else
					{
						t.localPosition = tLookTarget.position + tLookTarget.forward*30f;
					}
					tCamera.GetComponent<AudioListener>().enabled = true;
				}
				break;
		}
	}
}
