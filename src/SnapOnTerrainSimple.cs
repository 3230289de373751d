/*
 * Snaps an object from the editor: setting execute moves it to the first surface hit below and
 * tilts it to the normal there, then clears the flag so it runs once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapOnTerrainSimple : MonoBehaviour {
	
	public bool execute;
	// Use this for initialization
	void Update () {
		if (execute)
		{
			execute = false;
			SnapOn();
		}
	}	
	
	void SnapOn() {
		
	 	RaycastHit rh;
		if(Physics.Raycast(transform.position, Vector3.down,out rh, 100000f, -67108592))
		{
	        transform.position = rh.point;
			
			float h = transform.eulerAngles.y;
			
			transform.rotation = Quaternion.FromToRotation(Vector3.up,rh.normal);
		}
	}
}
