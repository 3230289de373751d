/*
 * Activates enableTarget when it receives a Trigger message.
 */
using UnityEngine;

public class GOEnableOnEnable : MonoBehaviour {
public GameObject enableTarget;
	
	void Trigger()
	{
		enableTarget.SetActive(true);
	}	
}
