/*
 * Announces an attack on this base, using OwnerInfo's name, when a collider on layer 13 enters
 * while the player is on side 2, or on layer 15 while on side 1.
 */
using UnityEngine;

public class BaseAttackNotification : MonoBehaviour {

	private OwnerInfo ownerInfo;
	public int team_id =1;
	
	void Start () {
		ownerInfo = GetComponent<OwnerInfo>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log(other.name);
		Debug.Log (other.gameObject.layer);

		if((other.gameObject.layer == 13 && Global.playerSide == 2) || (other.gameObject.layer == 15 && Global.playerSide ==1))
		{ 
			SendMessageUpwards("showText", "We are under attack at " + ownerInfo.ownerName);
		}
	}
}
