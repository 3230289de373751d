/*
 * On Start, measures the height above ground with a downward raycast. Above 50 units the object is
 * launched forward and raises gear and flaps a second later. Otherwise it is placed on the surface
 * below: at once for the player, after four seconds for others. GameStart and GameRestart also
 * snap it down.
 */
using UnityEngine;

public class SnapOnTerrain : MonoBehaviour {
	public float startForwardSpeed = 100f;
	public Vector3 offset;
	// Use this for initialization
	void Start () {
		
		RaycastHit rh;
		float h = 0f;
		
		// If the ray hits nothing, h stays 0 and the on-ground branch is taken.
		if (Physics.Raycast(transform.position,Vector3.down,out rh,50000f,272))
		{
			h = rh.distance;
		}
		
		if (h > 50f)
		{
			if (GetComponent<Rigidbody>())
			{
				// Launch speed adds a hundredth of the height: at 2000 units it is 100 + 20 = 120.
				GetComponent<Rigidbody>().velocity = transform.forward*(startForwardSpeed + h/100f);
			}
			if (gameObject.tag == "Player")
			{
				FindObjectOfType<BasicTouchControlManager>().advTouchControl.sldThrottle.GetComponent<UISliderLock>().SetSliderValue(.5f);
			}
			
			Invoke("LateGearUp",1f);
		}
		else
		{
			
			if (gameObject.tag == "Player")
			{
				FindObjectOfType<BasicTouchControlManager>().advTouchControl.sldThrottle.GetComponent<UISliderLock>().SetSliderValue(0f);
				SnapOn();
			}
			else
			{
				Invoke("SnapOn",4f);
			}
		}
	}
	
	void LateGearUp()
	{
		BroadcastMessage("ToggleGear",SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("RetractFlaps",SendMessageOptions.DontRequireReceiver);
	}
	
	void GameStart() {
	 	SnapOn();
	}
	
	void GameRestart() {
	 	SnapOn();
	}
	
	void SnapOn() {
	 	RaycastHit rh;
		if(Physics.Raycast(transform.position, Vector3.down,out rh, 100000f, -67108592))
		{
			// offset.y drops by 2 on each snap and its x and z are cleared; with offset starting
			// at zero, the first snap puts the object 2 units above the hit point.
			offset = new Vector3(0f,offset.y - 2f,0);
	        transform.position = rh.point - offset;
			
			float h = transform.eulerAngles.y;
			
			// Aligning up with the surface normal discards heading. The player then gets its
			// earlier yaw back and, on a surface with a RigidCrossRef, takes on that rigidbody's
			// velocity.
			transform.rotation = Quaternion.FromToRotation(Vector3.up,rh.normal);
			
			if (gameObject.tag == "Player")
			{
				transform.eulerAngles = new Vector3(transform.eulerAngles.x,h,transform.eulerAngles.z);
				
				RigidCrossRef r = rh.collider.gameObject.GetComponent<RigidCrossRef>();
				
				if (r != null && GetComponent<Rigidbody>() != null && r.targetRigid != null)
				{
					GetComponent<Rigidbody>().velocity = r.targetRigid.velocity;
				}
			}
		}
	}
}
