/*
 * Shows target while this object's renderer is seen by any camera and hides it otherwise.
 */
using UnityEngine;

public class EnableWhenVisible : MonoBehaviour {
	public GameObject target;
	
	void OnBecameVisible()
	{
		target.SetActive(true);
	}
	
	void OnBecameInvisible()
	{
		target.SetActive(false);
	}
}
