/*
 * On each Fire message, waits one shot interval and then posts notificationString to the
 * StatTextManager. The interval is 60 / fireRatePerMinute seconds, for example 0.12 s at 500 per
 * minute. The component removes itself for remote or AI guns.
 */
using UnityEngine;

public class ReloadNotificationEachBulletFire : MonoBehaviour {

	public string notificationString = "Main Gun Reloaded";
	public MultipleGunShootManager multipleGunShoot;
	private float reloadDuration;
	private StatTextManager statsTextMan;
	public bool isAI = false;
	
	void SetAIAircraft () {
		isAI = true;
	}
	
	// Use this for initialization
	void Start () {
		reloadDuration = 60/multipleGunShoot.fireRatePerMinute;
		statsTextMan = (StatTextManager)FindObjectOfType(typeof(StatTextManager));
		
		// This check runs only in Start. If SetAIAircraft arrives later, the component stays, and
		// SendNotification skips the text instead.
		if(multipleGunShoot.isRemote || isAI) Destroy(GetComponent<ReloadNotificationEachBulletFire>());
	}
	
	void Fire () {
		
		if(multipleGunShoot.isRemote) return;
		
		Invoke("SendNotification", reloadDuration);
	}
	
	void SendNotification () {
		if(!isAI)
			statsTextMan.AddText(notificationString);
	}
	
}
