/*
 * Copies a WheelCollider's world pose onto a wheel mesh each frame. While the wheel is grounded
 * and turning above 10 rpm, it sends WheelContactHit with the contact point to the hierarchy of
 * the ground collider.
 */
using UnityEngine;

public class CarMechanicWheelAnimation : MonoBehaviour {
	 
	 public WheelCollider wheelCol;
	 public Transform tWheel;
	 WheelHit wheelhit;

    void Start()
    {
	   // Removes itself under simplified graphics, so no pose syncing runs.
	   if(GlobalGraphics.simplifyGraphic == 1){
        Destroy(gameObject.GetComponent<CarMechanicWheelAnimation>());
        return;}
    }
    
	void Update () {
	
		//Applying the wheel pose
		Quaternion q;
	    Vector3 v;
		wheelCol.GetWorldPose (out v, out q);
		tWheel.position = v;
		tWheel.rotation = q;

		//Detecting if wheel hit the ground and rotating
		if (wheelCol.GetGroundHit (out wheelhit)) {
			

			if (Mathf.Abs (wheelCol.rpm) > 10) {
				wheelhit.collider.BroadcastMessage ("WheelContactHit", wheelhit.point, SendMessageOptions.DontRequireReceiver);
			}
		} 
	}
}
