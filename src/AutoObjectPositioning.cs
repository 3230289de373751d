/*
 * At Start, snaps the object named objName to tRef's position and rotation, if found.
 */
using UnityEngine;

public class AutoObjectPositioning : MonoBehaviour {
	public string objName;
	public Transform tRef;

	void Start () 
	{
		GameObject tObj = GameObject.Find (objName);
		if (tObj != null) {
			tObj.transform.position = tRef.position;
			tObj.transform.eulerAngles = tRef.eulerAngles;
		}
	}
}
