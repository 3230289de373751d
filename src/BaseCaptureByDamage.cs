/*
 * Passes heavy hits on to every base the referee knows, tagged with this object's baseID, as a
 * CaptureByDamage message.
 */
using UnityEngine;

public class BaseCaptureByDamage : MonoBehaviour {
	
	BaseCaptureReferee baseCaptureRef;
	
	public int baseID = 1;
	
	void Start()
	{							
		baseCaptureRef = FindObjectOfType<BaseCaptureReferee>();
		Debug.Log("*************************************************************************** BaseCaptureByDamage: " + gameObject.name);
	}
	
	void OnEnable()
	{
		baseCaptureRef = FindObjectOfType<BaseCaptureReferee>();
	}
	
	void Damage(Vector2 _damage)
	{
		// Only hits whose x part is at least 1000 count; for example, (999, 5) sends nothing.
		if(_damage.x < 1000)
			return;	
		
		if(baseCaptureRef == null)
			baseCaptureRef = FindObjectOfType<BaseCaptureReferee>();
		
		for(int i=0; i < baseCaptureRef.new_bases.Length; i++)
		{
			// The Vector3 packs baseID, damage x and damage y in that order.
			baseCaptureRef.new_bases[i].BroadcastMessage("CaptureByDamage", 
				new Vector3(baseID,_damage.x,_damage.y));			
		}
	}
}
