/*
 * Holds a vertical and a horizontal airfoil and a box collider, and also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]

public class SimAreaCalc : MonoBehaviour {

	public SimAirfoil verAirfoil;
	public SimAirfoil horAirfoil;

	public BoxCollider coll;
	
	void Update () {
		
	}
	
}
