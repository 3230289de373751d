/*
 * In observer mode, disables the collider and then, after a random 1–10 second delay, checks once
 * a second whether the object has moved more than 30 units. When it has, the collider is
 * re-enabled and this component removes itself.
 */
using UnityEngine;

public class DisableColliderInRepairArea : MonoBehaviour {
	
	Vector3 orgPos;
	
	void SetObserverMode()
	{
		if (GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled = false;
		}
		
		orgPos = transform.position;
		
		InvokeRepeating("CheckPosition",Random.Range(1f,10f),1f);
	}
	
	void CheckPosition()
	{
		if (Vector3.Distance(orgPos,transform.position) > 30f)
		{
			if (GetComponent<Collider>())
			{
				GetComponent<Collider>().enabled = true;
			}
			
			CancelInvoke("CheckPosition");
			
			Destroy(gameObject.GetComponent<DisableColliderInRepairArea>());
		}
	}
}
