/*
 * Points this object at tTarget on Awake and on Start, then again every 0.25 seconds for the first
 * five seconds.
 */
using UnityEngine;

public class LookAtTargetOnStart : MonoBehaviour {
	public Transform tTarget;
	
	void Awake()
	{
		transform.LookAt(tTarget);
	}
	
	void Start () {
		transform.LookAt(tTarget);
		
		InvokeRepeating("SlowUpdate",0f,0.25f);
		
		Invoke ("Stop",5f);
	}
	
	void SlowUpdate()
	{
		transform.LookAt(tTarget);
	}
	
	void Stop()
	{
		CancelInvoke("SlowUpdate");
	}
}
