/*
 * Ten seconds after start, adds extra_Weight to the linked fuel consumption's emptyWeight, once.
 */
using UnityEngine;

public class ModifyEmptyWeight : MonoBehaviour {

	public SimFuelConsumption fuelConsump;
	public float extra_Weight;

	void Start(){
		Invoke("SlowStart",10);
	}
	
	void SlowStart(){
		if (fuelConsump) fuelConsump.emptyWeight += extra_Weight;
	}

}
