/*
 * On a Trigger message, sends texts as showTexts down the FlightEnvironment object's hierarchy,
 * which is looked up once in Awake.
 */
using UnityEngine;

public class TextOnEnable : MonoBehaviour {
public string[] texts;
	
	GameObject flightEnv;
	
	void Awake()
	{
		flightEnv = GameObject.Find("FlightEnvironment");
	}
	
	void Trigger()
	{
		flightEnv.BroadcastMessage("showTexts",texts);
	}	
}
