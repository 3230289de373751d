/*
 * Relays each trigger to every weapon object and, half a second later, sends weaponDesc upward as
 * UpdateDesc. A local instance also runs a latch that stays set until FireOnceReset arrives. It
 * sets fireOnce on each MultipleGunShootManager it finds. It reports myWeaponIndex upward only
 * when none of them has a count at or below zero; otherwise it broadcasts FireOnceReset from the
 * parent, which also clears this latch.
 */
using UnityEngine;

public class AllGunForwarder : MonoBehaviour {
	
	public string weaponDesc;
	
	public GameObject[] weapons;
	public bool isRemote;
	public int myWeaponIndex;
	
	bool fireOnce;
	int i;
	
	void SetRemoteMode()
	{
		isRemote = true;
	}
	
	void SetWeaponIndex(int i)
	{
		myWeaponIndex = i;
	}
	
	void ReplyWithDesc()
	{
		SendMessageUpwards("UpdateDesc",weaponDesc,SendMessageOptions.DontRequireReceiver);
	}
	
	void TriggerCannon()
	{
		Trigger();
	}
	
	void Trigger() 
	{
		if (!isRemote)
		{
			if (!fireOnce)
			{
				fireOnce = true;
				
				// A weapon without a MultipleGunShootManager never clears allHaveAmmo.
				bool allHaveAmmo = true;
				
				for (int i =0; i < weapons.Length; i++)
				{
					MultipleGunShootManager m = weapons[i].GetComponent<MultipleGunShootManager>();
					
					if (m != null)
					{
						m.fireOnce = true;
					}
					
					if (m != null && m.count <= 0)
					{
						allHaveAmmo = false;
					}
				}
				
				if (allHaveAmmo)
				{
					SendMessageUpwards("RemoteFireWeapon",myWeaponIndex,SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					transform.parent.BroadcastMessage("FireOnceReset",SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		foreach (GameObject w in weapons)
		{
			w.BroadcastMessage("Trigger",SendMessageOptions.DontRequireReceiver);
		}
		
		Invoke("ReplyWithDesc",0.5f);
		return;
	}
	
	void FireOnceReset() 
	{
		fireOnce = false;
	}
}
